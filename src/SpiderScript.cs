/*
 * Walks a spider along its backward direction at 4 units per second until the player touches it.
 * It then plays the attack, reports the hit, and resumes walking 3 seconds after the latest
 * contact.
 */
using UnityEngine;
using System.Collections;

public class SpiderScript : MonoBehaviour
{

 	private bool isHit;
	void Start () {
 		isHit = false;
	}
	
	void Update () {
		if(!isHit)
		{
			transform.Translate(-transform.forward * Time.deltaTime * 4f, Space.World);
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == "Player") {
 			isHit = true;
			animation.Stop();
			animation.Play("attack");
			// Stopping by name works because the coroutine is started by name, so each new contact
			// restarts the 3-second wait.
			StopCoroutine("ToggleHit");
			StartCoroutine("ToggleHit");
			GoatController.SharedController().Hit(transform.name);
		}
	}

	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(3f);
		isHit = false;
		animation.Play("walk");
	}
}
