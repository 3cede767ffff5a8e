/*
 * Implements a pallet that works in one of two modes. A fixed pallet switches the linked Huey on
 * when the player lands on it and off when the player leaves. A moving pallet rises 0.1 per frame
 * after Elevate until StopElevate is called. Once the player steps off, it sinks 0.6 per frame
 * while above zero. These steps are per frame and not scaled by frame time.
 */
using UnityEngine;

public class PalletScript : MonoBehaviour
{
	public bool movingPallet;
	public Huey heli;
	
	private bool shouldMove;
	private bool moveUp;
	
	private float standTime;


	void Start ()
	{
		standTime = 0f;
		shouldMove = false;
		moveUp = false;
	}
	
	void Update ()
	{
		if ( !movingPallet ) {
			
			return;
		}
		
		if(shouldMove)
		{
			if(moveUp)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y + .1f, transform.position.z);
			}
		}
		else
		{
			if(transform.position.y > 0)
			{
				// It can end below zero, e.g. from 0.3 it drops to -0.3 and then stops.
				transform.position = new Vector3(transform.position.x, transform.position.y - .6f, transform.position.z);
			}
		}
	}
	
	void OnCollisionEnter (Collision other) {
		if (other.gameObject.tag == "Player") {
			if(!movingPallet)
			{
				GoatController.SharedController().PlaySmiley();
				heli.Activate();
			}
		}
	}
	
	void OnCollisionExit(Collision other)
	{
		if (other.gameObject.tag == "Player") {
			if(movingPallet)
			{
				shouldMove = false;
				moveUp = false;
				standTime = 0f;
			}
			else
			{
				heli.Deactivate();
			}
		}
	}
	
	public void Elevate()
	{
		// Only the first call starts the climb. The flag resets when the player leaves the pallet.
		if(!shouldMove)
		{
			shouldMove = true;
			moveUp = true;
			GoatController.SharedController().PlaySmiley();
		}
	}
	
	public void StopElevate()
	{
		moveUp = false;
	}
}
