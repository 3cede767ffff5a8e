/*
 * Walks a dinosaur at 4 units per second along local left, or along local right for the second
 * type, until it touches the Player. It then plays bite or attack, reports the hit to
 * GoatController by object name and walks again after three seconds.
 */
using UnityEngine;
using System.Collections;

public class DinosourScript : MonoBehaviour {
	
	public enum DinosourType
	{
		kDinosour1,
		kDinosour2,
	}
	
	public DinosourType type;
	private bool isHit;
	
	
	void Start () {
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit)
		{
			Vector3 direc = transform.TransformDirection(Vector3.left);
			if(type == DinosourType.kDinosour2)
			{
				direc = transform.TransformDirection(Vector3.right);
			}
			transform.Translate(direc * Time.deltaTime * 4.0f, Space.World);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			isHit = true;
			animation.Stop();
			if(type == DinosourType.kDinosour2)
			{
				animation.Play("attack");	
			}
			else
			{
				animation.Play("bite");
			}
			// Restarting ToggleHit by name resets the three-second timer when the Player touches
			// it again.
			StopCoroutine("ToggleHit");
			StartCoroutine("ToggleHit");
			GoatController.SharedController().Hit(transform.name);
		}
	}
	
	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(3.0f);
		isHit = false;
		animation.Play("walk");
	}
}
