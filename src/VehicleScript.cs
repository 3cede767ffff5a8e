using System.Collections;
using UnityEngine;

/// <summary>
/// Vehicle script.
/// </summary>
public class VehicleScript : MonoBehaviour
{	
	/// <summary>
	/// The start delay.
	/// </summary>
	public int startTime;
	
	/// <summary>
	/// Whether this instance has been hit recently or not.
	/// </summary>
	private bool isBeingHit;

	/// <summary>
	/// Whether we should move towards our destination or not.
	/// </summary>
	private bool shouldStop = true;
	
	/// <summary>
	/// The destination.
	/// </summary>
	private int destination;
	
	/// <summary>
	/// Whether we can check for our destination or not.
	/// </summary>
	private bool canCheckForEnd;
	
	/// <summary>
	/// Whether we can check for a hit or not.
	/// </summary>
	private bool canCheckForHit = true;

	/// <summary>
	/// The start position.
	/// </summary>
	private Vector3 startPos;

	/// <summary>
	/// The start rotation.
	/// </summary>
	private Vector3 startRotation;
	
	/// <summary>
	/// Whether we have created a new vehicle or not.
	/// </summary>
	private bool createNewOne;
	
	// Use this for initialization
	void Start ()
	{
		// destination starts odd, so the first run goes along local left. Each reached end adds
		// one, and the direction alternates.
		createNewOne = false;
		canCheckForEnd = true;
		destination = 1;
		startPos = transform.position;
		startRotation = transform.eulerAngles;
		
		StartCoroutine(MoveTrain(startTime));
	}

	// Called at every fixed physics step.
	void FixedUpdate ()
	{
		if (!shouldStop) {
			// The speed is 30 units per second. An even destination moves along local right and an
			// odd one along local left.
			if (destination % 2 == 0) {
				rigidbody.velocity = transform.TransformDirection(Vector3.right) * 30;
			} else {
				rigidbody.velocity = transform.TransformDirection(Vector3.left) * 30;
			}
		}
	}

	/// <summary>
	/// Moves the train.
	/// </summary>
	/// <returns>The train.</returns>
	/// <param name="delay">The amount of time to wait before moving.</param>
	private IEnumerator MoveTrain(float delay)
	{
		yield return new WaitForSeconds(delay);
		// A car hit during the startTime wait stays stopped.
		if (!isBeingHit) {
			// Activate the physics of the train.
			collider.isTrigger = true;
			rigidbody.useGravity = false;
			// Only world X position can change and rotation is locked, so the cars keep their
			// line.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			shouldStop = false;
			if (gameObject.GetComponent<AudioSource>()) {
				gameObject.GetComponent<AudioSource>().Play();
			}
			
			// End checks wait one second, so the end trigger the car starts beside can't reverse
			// it at once.
			canCheckForEnd = false;
			StartCoroutine(ToggleCheckForEnd());
		}
	}
	
	/// <summary>
	/// Stop the specified reached.
	/// </summary>
	/// <param name="reached">Whether we have reached our destination or not.</param>
	public void Stop(bool reached)
	{
		// A reached call inside the one-second window is ignored. Otherwise the car waits
		// startTime seconds, then runs the other way.
		if (reached) {
			if (!canCheckForEnd) {
				return;
			}
			destination++;
			startPos = transform.position;
			startRotation = transform.eulerAngles;
			isBeingHit = false;
			shouldStop = true;
			
			StartCoroutine(MoveTrain(startTime));
			canCheckForEnd = false;
			StartCoroutine(ToggleCheckForEnd());
		}else{
			StopCoroutine("MoveTrain");
			StopCoroutine("Reset");
			StartCoroutine("Reset");
			// isBeingHit keeps any pending MoveTrain from restarting this car.
			isBeingHit = true;
			shouldStop = true;
		}

		// Both paths leave the car as a plain physics body with zero velocity, a solid collider,
		// gravity and no constraints.
		rigidbody.velocity = Vector3.zero;
		
		collider.isTrigger = false;
		rigidbody.useGravity = true;
		rigidbody.constraints = RigidbodyConstraints.None;
	}
	
	/// <summary>
	/// Toggles whether we can check for our end point.
	/// </summary>
	/// <returns>The check for end.</returns>
	private IEnumerator ToggleCheckForEnd()
	{
		yield return new WaitForSeconds(1);
		canCheckForEnd = true;
	}

	// This function will be called when the game object was collided by another object.
	void OnCollisionEnter (Collision other)
	{
		// Check to see if we hit the player.
		if (other.gameObject.CompareTag("Player") && canCheckForHit) {
			// Blocks repeat Hit calls for one second.
			canCheckForHit = false;
			GoatController.SharedController().Hit(transform.name);
			
			// Stop all trucks in this group.
			int i = 0;
			// Every sibling must carry a VehicleScript, since each one is stopped and starts its
			// own Reset.
			while (i < transform.parent.childCount) {
				GameObject obj = transform.parent.GetChild(i).gameObject;
				obj.GetComponent<VehicleScript>().Stop(false);
				i++;
			}

			if (animation) {
				// Disable collider as we're about to stop the animations.
				collider.isTrigger = true;
				animation.Stop();
			}else if (gameObject.GetComponent<Animator>()) {
				// Disable collider as we're about to stop the animations.
				collider.isTrigger = true;
				Destroy(gameObject.GetComponent<Animator>());
			}
			StartCoroutine(ToggleHit());
		}
	}
	
	// This function will be called when the game object was triggered by another object.
	void OnTriggerEnter (Collider other)
	{
		// Check to see if we hit the player.
		if (other.gameObject.CompareTag("Player") && canCheckForHit) {
			canCheckForHit = false;
			GoatController.SharedController().Hit(transform.name);
			
			// Stop all cars in this group.
			int i = 0;
			while (i < transform.parent.childCount) {
				GameObject obj = transform.parent.GetChild(i).gameObject;
				obj.GetComponent<VehicleScript>().Stop(false);
				i++;
			}
			
			if (animation) {
				// Disable collider as we're about to stop the animations.
				collider.isTrigger = true;
				animation.Stop();
			}else if (gameObject.GetComponent<Animator>()) {
				// Disable collider as we're about to stop the animations.
				collider.isTrigger = true;
				Destroy(gameObject.GetComponent<Animator>());
			}
			StartCoroutine(ToggleHit());
		}
	}

	/// <summary>
	/// Spawns a new train group after a delay, unless one is already being created.
	/// </summary>
	/// <returns>The reset.</returns>
	private IEnumerator Reset()
	{
		yield return new WaitForSeconds(5);
		// Every car in the group reaches this after 5 seconds. The shared flag lets only the first
		// one spawn a new trainGroup.
		if (!GameController.SharedController().createNewTrain) {
			GameController.SharedController().createNewTrain = true;
			Instantiate(GameController.SharedController().trainGroup);
			StartCoroutine(ToggleNewTrain());
		}
	}
	
	/// <summary>
	/// Toggles the new train, and destroys the current train.
	/// </summary>
	/// <returns>The new train.</returns>
	private IEnumerator ToggleNewTrain()
	{
		yield return new WaitForSeconds(0.1f);
		GameController.SharedController().createNewTrain = false;
		// Destroying the parent removes every car in the group, along with their coroutines.
		Destroy(transform.parent.gameObject);
	}
	
	/// <summary>
	/// Toggles whether we can check for a hit.
	/// </summary>
	/// <returns>The hit.</returns>
	private IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(1);
		canCheckForHit = true;
	}
}
