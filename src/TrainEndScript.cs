using UnityEngine;

/// <summary>
/// Train end script.
/// </summary>
public class TrainEndScript : MonoBehaviour
{
	/// <summary>
	/// The name of the tag we will check against.
	/// </summary>
	public string checkTag;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// This function will be called when the game object was triggered by another object.
	void OnTriggerEnter (Collider other)
	{
		// Check to see if we collided with an object with the give tag.
		if (other.gameObject.CompareTag(checkTag)) {
			// Assumes every child of the cart's parent has a VehicleScript. Each stopped cart
			// blocks further end checks for one second, so later carts reaching this end don't
			// reverse the group again.
			int i = 0;
			// Stop all carts in the group of the one we collided with.
			while (i < other.transform.parent.childCount) {
				GameObject obj = other.transform.parent.GetChild(i).gameObject;
				obj.GetComponent<VehicleScript>().Stop(true);
				i++;
			}
		}
	}
	
	// This function will be called when the game object was collided with by another object.
	void OnCollisionEnter (Collision other)
	{
		// Check to see if we collided with an object with the give tag.
		if (other.gameObject.CompareTag(checkTag)) {
			int i = 0;
			// Stop all carts in the group of the one we collided with.
			while (i < other.transform.parent.childCount) {
				GameObject obj = other.transform.parent.GetChild(i).gameObject;
				obj.GetComponent<VehicleScript>().Stop(true);
				i++;
			}
		}
	}
}
