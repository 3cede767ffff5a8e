/*
 * Drives a wandering figure that walks forward on a timed, random heading. While it is off screen
 * its physics and coroutines are suspended, and it is restored to its starting height when it
 * comes back into view. If the player enters its trigger, it reports the hit to GoatController and
 * shuts itself down. Visibility callbacks, the rotation coroutine chain and the explosion timer
 * all share the isVisible, isHit and isExploding flags.
 */
using UnityEngine;
using System.Collections;

public class HumanScript : MonoBehaviour {
	public AnimationClip attackAnimation;
	public bool canMove;
	public float speed = 2f;
	
	private float maxLimit = 298f;
	private bool isVisible = true;
	private bool isHit = false;
	private string defaultAnimName;
	private Vector3 targetRotation;
	private float distToGround;
	
	private float startYPos;
	
	private bool isExploding;
	private Vector3 explosionPosition;
	
	void Awake()
	{
		// Half the collider height, which IsGrounded uses as the length of its downward ray.
		distToGround = collider.bounds.extents.y;
		
		targetRotation = transform.rotation.eulerAngles;
		isHit = false;
		defaultAnimName = animation.clip.name;
		
		// Starts the self-rescheduling SetTargetRotation chain that keeps choosing new headings.
		ChangeRotation();
		
		// Recorded once so that every visibility change can put the figure back at this height.
		startYPos = transform.position.y;
	}
	
	void Start () {

	}
	
	void Update () {
		if(!isHit && canMove)
		{
			if(speed > 0)
			{
				if(IsGrounded() && isVisible && !isExploding)
				{
					// The small factor (.1 times frame time) turns the figure gradually toward
					// targetRotation instead of snapping to it.
					transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(targetRotation), Time.deltaTime * .1f);
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		if(!rigidbody)
			return;
		
		if(!rigidbody.isKinematic && !isExploding)
		{
			if(!isHit && isVisible && canMove)
			{
				// Forward at half speed, e.g. speed 2 gives 1 unit/s.
				rigidbody.velocity = transform.forward * speed * .5f;
				// The Y velocity is then overwritten with -1 to keep the figure pressed downward.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, -1, rigidbody.velocity.z);
			}
			else if(!isVisible)
			{
				rigidbody.velocity = Vector3.zero;
			}
			else if(!IsGrounded())
			{
				rigidbody.AddForce(Vector3.down * Time.deltaTime * 10f);
			}
		}
		else if(!rigidbody.isKinematic && isExploding)
		{
			// Applied every physics step until ToggleExplosion clears the flag 2 seconds later.
			rigidbody.AddExplosionForce(3000f, explosionPosition, 20f);
		}
	}
	
	void OnBecameVisible()
	{
		ChangeVisibility(true);
	}
	
	void OnBecameInvisible()
	{
		// Waits half a second and checks again, so a brief moment off screen does not hide the
		// figure.
		StartCoroutine(ConfirmChangeVisibility());
	}
	
	void AddExplosionForce(Vector3 pos)
	{
		isExploding = true;
		explosionPosition = pos;
		
		StartCoroutine(ToggleExplosion());
	}
	
	IEnumerator ToggleExplosion()
	{
		yield return new WaitForSeconds(2f);
		isExploding = false;
	}

	IEnumerator ConfirmChangeVisibility()
	{
		yield return new WaitForSeconds(.5f);
		
		if(!renderer.isVisible)
		{
			ChangeVisibility(false);
		}
	}
	
	void ChangeVisibility(bool visible)
	{
		// Acts only on a real change. Hiding freezes the body, clears the hit and explosion flags
		// and stops animation. Showing re-enables physics and animation and restarts the heading
		// chain.
		if(isVisible != visible)
		{
			isVisible = visible;
			foreach(Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
			{
				rend.enabled = visible;
			}
			
			if(visible)
			{
				rigidbody.isKinematic = false;
				ChangeRotation();
				rigidbody.useGravity = true;
				animation.Play(defaultAnimName);
				
				transform.position = new Vector3(transform.position.x, startYPos, transform.position.z);
			}
			else
			{
				rigidbody.isKinematic = true;
				
				// This also ends the SetTargetRotation chain, which is why showing calls
				// ChangeRotation again.
				StopAllCoroutines();
				rigidbody.useGravity = false;
				isHit = false;
				isExploding = false;
				
				animation.Stop();
				
				transform.position = new Vector3(transform.position.x, startYPos, transform.position.z);
			}
			
			collider.enabled = visible;
		}
		
		renderer.enabled = true;
	}
	
	void ChangeRotation()
	{
		// The integer Random.Range excludes its upper bound, so the delay is 5 to 9 seconds.
		int time = Random.Range(5, 10);
		StartCoroutine(SetTargetRotation(time, 0));
	}
	
	IEnumerator SetTargetRotation(float delay, float tRotation)
	{
		yield return new WaitForSeconds(delay);
		
		float targetAngle = 0;
		if(tRotation == 0)
		{
			// The angle is 20 to 59 degrees, negated when the roll of 0 to 9 is below 5, so about
			// half the time.
			targetAngle = Random.Range(20, 60);
			int sign = 1;
			if(Random.Range(0, 10) < 5)
			{
				sign = -1;
			}
			targetAngle *= sign;
		}
		else
		{
			targetAngle = tRotation;
		}
		
		// Wraps a negative angle, e.g. -35 becomes 325. Subtracting 325 from yaw then gives the
		// same heading as adding 35.
		if(targetAngle > 360)
		{
			targetAngle -= 360f;
		}
		else if(targetAngle < 0)
		{
			targetAngle += 360f;
		}
		
		targetRotation = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - targetAngle, transform.eulerAngles.z);
		
		// Schedules the next turn, so a new heading is chosen every 5 to 9 seconds for as long as
		// the coroutines run.
		ChangeRotation();
		
	}


	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player")) {
			Collide();
		}
	}
	
	void Collide()
	{
		GoatController.SharedController().Hit(transform.name);
		
		canMove = false;
		rigidbody.velocity = Vector3.zero;
		if(animation)
		{
			animation.Stop();
			// Once the collider, the rigidbody and this component are removed, the figure stays
			// inert.
			Destroy(gameObject.GetComponent<BoxCollider>());
			if(rigidbody)
			{
				Destroy(rigidbody);
			}
			gameObject.GetComponent<HumanScript>().enabled = false;
		}
	}
	
	IEnumerator ToggleHit(float delay)
	{
		yield return new WaitForSeconds(delay);
		isHit = false;
		
		if(collider && !collider.isTrigger)
		{
			animation.Stop();
			animation.Play(defaultAnimName);
		}
	}
	

	
	bool IsGrounded() {
		// Casts from the transform position straight down over distToGround plus a 0.1 margin.
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
	}
}
