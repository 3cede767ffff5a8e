/*
 * Moves a lift body by physics forces along the vertical axis only, in one of two modes. With
 * OnlyUpDown set, it bobs between local heights 0 and 8 while active and sinks back when
 * deactivated. Otherwise it launches once, climbs to local height 11, stops there and hands off to
 * hoMove if that component is present. Activate and Deactivate, called from outside, start and
 * stop the motion. Update picks the direction and FixedUpdate applies the force.
 */
using UnityEngine;

public class Huey : MonoBehaviour
{
	public Transform centerObject;
	
	private bool shouldMove;
	private bool alreadyLaunched;
	public bool OnlyUpDown = true;
	private bool moveUp = true;
	
	void Start ()
	{
		// Kinematic until StartCopter, so the body rests in place before the first Activate.
		rigidbody.isKinematic = true;
		alreadyLaunched = false;
	}
	
	void Update ()
	{
		if(shouldMove)
		{
			if(OnlyUpDown)
			{
				// Reverses direction at the band edges, e.g. climbing past 8 switches to the
				// downward force of 10 until y reaches 0.
				if(transform.localPosition.y >= 8f)
				{
					moveUp = false;
				}
				else if(transform.localPosition.y <= 0)
				{
					moveUp = true;
				}
			}
			else
			{
				// moveUp is never cleared in this mode, so the upward force of 15 acts until
				// height 11 is reached.
				if(transform.localPosition.y >= 11f)
				{
					rigidbody.useGravity = false;
					// Position X and Z are no longer frozen here, which lets hoMove move the body
					// sideways.
					rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
					shouldMove = false;
					rigidbody.velocity = Vector3.zero;
					
					if(gameObject.GetComponent<hoMove>())
					{
						gameObject.GetComponent<hoMove>().StartMove();
					}
				
				}

			}
		}
	}
	
	void FixedUpdate()
	{
		if(shouldMove)
		{
			if(moveUp)
			{
				rigidbody.AddForce(Vector3.up * 15f);
			}
			else
			{
				rigidbody.AddForce(Vector3.down * 10f);
			}
		}
		else if(OnlyUpDown)
		{
			// After Deactivate it keeps pushing down until local y drops below 0, then goes
			// kinematic so it rests.
			if(!rigidbody.isKinematic)
			{
				rigidbody.AddForce(Vector3.down * 10f);
				
				if(transform.localPosition.y < 0)
				{
					rigidbody.isKinematic = true;
				}
			}
		}

	}
	
	public void Activate()
	{
		if(OnlyUpDown)
		{
			if(!shouldMove)
			{
				StartCopter();
			}
		}
		else
		{
			// alreadyLaunched makes a launch-mode lift start only once, unlike up-down mode, which
			// can restart whenever it is stopped.
			if(!alreadyLaunched)
			{
				alreadyLaunched = true;
				StartCopter();
			}
		}
	}
	
	void StartCopter()
	{
		rigidbody.isKinematic = false;
		shouldMove = true;
		// Freezing rotation and X/Z position leaves vertical movement as the only free motion.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		if(gameObject.GetComponent<AudioSource>())
			gameObject.GetComponent<AudioSource>().Play();
	}
	
	public void Deactivate()
	{
		if(OnlyUpDown)
		{
			if(shouldMove)
			{
				shouldMove = false;
				if(gameObject.GetComponent<AudioSource>())
					gameObject.GetComponent<AudioSource>().Stop();
			}
		}
	}
}
