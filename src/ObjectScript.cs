/*
 * Handles scene props that the player can hit or blow up. Each hit is reported to GoatController
 * by object name. A prop driven by hoMove drops under gravity. A hydrant sprays water once, and a
 * carrot is removed. An animated prop loses its animation and collider, while a plain prop becomes
 * hittable again after a second. Explosions push the body for two seconds through FixedUpdate.
 */
using UnityEngine;
using System.Collections;

public class ObjectScript : MonoBehaviour
{

	private Renderer renderer;
	
	private bool isExploding;
	private Vector3 explosionPosition;
	private float force;
	
	private bool canCheckForHit = true;
	void Start () {
		if(animation && transform.FindChild("Audience"))
		{
			renderer = transform.FindChild("Audience").renderer;
		}
		
		if(gameObject.GetComponent<hoMove>())
		{
			// hoMove-driven props float without gravity until they are hit.
			rigidbody.useGravity = false;
		}
	}
	
	void FixedUpdate()
	{
		if(isExploding)
		{
			if(rigidbody)
			{
				// Force 3000 within radius 20, applied every physics step while isExploding holds.
				rigidbody.AddExplosionForce(force, explosionPosition, 20f);
			}
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag("Player") && canCheckForHit) {
			// Blocks repeated reports from the same contact. Only the plain-prop branch below
			// re-arms it.
			canCheckForHit = false;
			GoatController.SharedController().Hit(transform.name);
			
			if(gameObject.GetComponent<hoMove>())
			{
				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
				// Gravity on and a solid collider let the prop fall once its movement component is
				// gone.
				Destroy(gameObject.GetComponent<hoMove>());
			}
			
			if(transform.name == "Hydrant")
			{
				// Renaming means a later hit no longer matches "Hydrant", so the water plays only
				// once.
				transform.name = "Hydrant1";
				SoundManager.SharedController().PlayWaterClip();
				
				
				if(transform.GetChild(0))
				{
					// Child 0 is taken to be the water effect. HideWater destroys it after 3.5
					// seconds.
					transform.GetChild(0).gameObject.SetActive(true);
					StartCoroutine(HideWater(transform.GetChild(0).gameObject));
				}
			}
			else if(transform.name.Contains("Carrot"))
			{
				Destroy(gameObject);
			}
			
			if(animation)
			{
				Destroy(gameObject.GetComponent<BoxCollider>());
				animation.Stop();
			}
			else if(gameObject.GetComponent<Animator>())
			{
				Animator anim = gameObject.GetComponent<Animator>();
				// Only an Animator with a controller assigned gets stripped. Without one, neither
				// the collider nor the Animator is removed.
				if(anim.runtimeAnimatorController != null)
				{
					Destroy(gameObject.GetComponent<BoxCollider>());
					Destroy(gameObject.GetComponent<Animator>());
				}
			}
			else
			{
				StartCoroutine(ToggleHit());
			}
		}
	}
	
	/// <summary>
	/// Same flow as OnCollisionEnter, except that the Animator branch here strips components
	/// without checking for a controller.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Player") && canCheckForHit) {
			canCheckForHit = false;
			GoatController.SharedController().Hit(transform.name);
			
			if(gameObject.GetComponent<hoMove>())
			{
				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
				Destroy(gameObject.GetComponent<hoMove>());
			}
			
			if(transform.name == "Hydrant")
			{
				transform.name = "Hydrant1";
				SoundManager.SharedController().PlayWaterClip();
				
				if(transform.GetChild(0))
				{
					transform.GetChild (0).gameObject.SetActive(true);
					StartCoroutine(HideWater(transform.GetChild(0).gameObject));
				}
			}
			else if(transform.name.Contains("Carrot"))
			{
				Destroy(gameObject);
			}
			
			if(animation)
			{
				Destroy(gameObject.GetComponent<BoxCollider>());
				animation.Stop();
			}
			else if(gameObject.GetComponent<Animator>())
			{
				Destroy(gameObject.GetComponent<BoxCollider>());
				Destroy(gameObject.GetComponent<Animator>());
			}
			else
			{
				StartCoroutine(ToggleHit());
			}
		}
	}
	
	IEnumerator HideWater(GameObject obj)
	{
		yield return new WaitForSeconds(3.5f);
		
		Destroy(obj);
	}
	
	void AddRigidbody(Collision other)
	{
		// Adds a gravity-enabled Rigidbody only if none exists, so repeated calls add nothing
		// more.
		if(!gameObject.GetComponent<Rigidbody>())
		{
			Rigidbody rb = gameObject.AddComponent<Rigidbody>();
			rb.useGravity = true;
		}
	}
	
	
	void AddExplosionForce(Vector3 pos)
	{
		if(animation)
		{
			Destroy(gameObject.GetComponent<BoxCollider>());
			animation.Stop();
		}
		else if(gameObject.GetComponent<Animator>())
		{
			// Turning the collider into a trigger lets the pushed prop pass through other
			// colliders.
			collider.isTrigger = true;
			Destroy(gameObject.GetComponent<Animator>());
		}
		
		if(gameObject.GetComponent<hoMove>())
		{
			Destroy(gameObject.GetComponent<hoMove>());
		}
		
		force = 3000f;
		isExploding = true;
		explosionPosition = pos;
		
		StartCoroutine(ToggleExplosion());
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
