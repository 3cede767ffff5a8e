using System.Collections;
using UnityEngine;

/// <summary>
/// Vehicle end script.
/// </summary>
public class VehicleEndScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// This function will be called when the game object was triggered by another object.
	void OnTriggerEnter (Collider other)
	{
		// Check to see if we collided with a truck.
		if (other.gameObject.GetComponent<hoMove>()) {
			// Removing hoMove hands the truck to physics, so it falls with a solid collider and
			// gravity. It is destroyed one second later.
			other.gameObject.GetComponent<hoMove>().Stop();
			Destroy(other.gameObject.GetComponent<hoMove>());
			other.gameObject.collider.isTrigger = false;
			other.gameObject.rigidbody.useGravity = true;
			StartCoroutine(RemoveTruck(other.gameObject));
		}
	}

	/// <summary>
	/// Removes the truck.
	/// </summary>
	/// <returns>The truck.</returns>
	/// <param name="obj">The truck to remove.</param>
	private IEnumerator RemoveTruck(GameObject obj)
	{
		yield return new WaitForSeconds(1);
		Destroy(obj);
	}
}
