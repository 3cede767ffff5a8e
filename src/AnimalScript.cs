/*
 * Moves an animal each frame in a direction chosen by its type until it touches the Player. It
 * then plays that type's attack animation, reports the hit to GoatController by object name and
 * walks again three seconds later.
 */
using UnityEngine;
using System.Collections;

public class AnimalScript : MonoBehaviour {

	public enum AnimalType
	{
		kStag,
		kLion,
		kElephant,	
	}
	
	public AnimalType animalType;
	private bool isHit;
	
	
	void Start () {
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit)
		{
			// Stags move along local right, elephants along local back and lions along local left,
			// at 4 units per second in world space.
			Vector3 direc = transform.TransformDirection(Vector3.right);
			if(animalType == AnimalType.kElephant)
			{
				direc = transform.TransformDirection(Vector3.back);
			}
			else if(animalType == AnimalType.kLion)
			{
				direc = transform.TransformDirection(Vector3.left);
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
			string animToPlay = "hornAttack1";
			if(animalType == AnimalType.kElephant)
			{
				animToPlay = "TuskComboAttack";
			}
			else if(animalType == AnimalType.kLion)
			{
				animToPlay = "roar";
			}			
			animation.Play(animToPlay);
			// Stopping ToggleHit by name before starting it again resets the three-second timer on
			// a repeat hit, so the last hit decides when walking resumes.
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
