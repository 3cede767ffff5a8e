/*
 * Flies a plane through hoMove one second after start. When the player touches it, the hit is
 * reported, the plane falls under gravity and is pushed by a small explosion from the player's
 * position. Five seconds later it is restored to its starting position and rotation with cleared
 * physics, and flight restarts. canCheckForHit keeps a single hit from being counted again until
 * that reset.
 */
using UnityEngine;
using System.Collections;

public class PlaneScript : MonoBehaviour
{

	private bool isBeingHit;
	private bool canCheckForHit = true;
	
	private bool isExploding;
	private Vector3 explosionPosition;
	private float force;
	
	private Vector3 startingPosition;
	void Start () {
		startingPosition = transform.position;
		
		StartCoroutine(StartPlane(1f));
	}
	
	void FixedUpdate()
	{
		if(isExploding)
		{
			if(rigidbody)
			{
				// Force 150 within radius 10, applied each physics step for the 2 seconds set by
				// ToggleExplosion.
				rigidbody.AddExplosionForce(force, explosionPosition, 10f);
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Player") && canCheckForHit) {
			canCheckForHit = false;
			GoatController.SharedController().Hit(transform.name);
			isBeingHit = true;
			
			if(gameObject.GetComponent<hoMove>())
			{
				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
			}
			
			AddExplosionForce(other.transform.position);
			
			StartCoroutine(Reset());
		}
	}
	
	IEnumerator StartPlane(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Skips the start if a hit came in during the delay. Reset starts the flight again later.
		if(!isBeingHit)
		{
			gameObject.GetComponent<hoMove>().StartMove();
		}
	}
	
	public void PlaySound()
	{
		if(gameObject.GetComponent<AudioSource>())
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	
	void AddExplosionForce(Vector3 pos)
	{
		force = 150f;
		isExploding = true;
		explosionPosition = pos;
		
		StartCoroutine(ToggleExplosion());
	}
	
	IEnumerator Reset()
	{
		yield return new WaitForSeconds(5f);
		
		transform.position = startingPosition;
		
		isBeingHit = false;
		canCheckForHit = true;
		isExploding = false;
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		// Restoring the trigger collider and disabling gravity puts the plane back in flight state
		// before StartPlane runs.
		collider.isTrigger = true;
		
		transform.eulerAngles = new Vector3(0,0,0);
		
		StartCoroutine(StartPlane(1f));
	}
	
	IEnumerator ToggleExplosion()
	{
		yield return new WaitForSeconds(2f);
		isExploding = false;
	}
	
	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(1f);
		canCheckForHit = true;
	}
}
