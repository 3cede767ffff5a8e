/*
 * A placed dynamite stick. Set resets its count to 5 and takes over the controller's counting
 * label, and StartCount, called every second, counts down. At zero the stick stops counting and
 * shows its detached effect. It pushes nearby objects after one second, then frees the next bomb
 * and destroys itself after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class GoatBombScript : MonoBehaviour 
{
    [HideInInspector]
	public UILabel counterLabel;
	public GameObject effect;

	int counter;

	public void Set()
	{
		counter = 5;
		counterLabel = GameController.SharedController().countingLabel;
		counterLabel.text = string.Empty + counter;

		effect.SetActive(false);
	}

	void StartCount()
	{
		counter--;
		counterLabel.text = string.Empty + counter;
		SoundManager.SharedController ().PlayCountDownSound ();

		if(counter == 0)
		{
			counterLabel.text = string.Empty;
			CancelInvoke("StartCount");
			// Moving the effect to this object's parent keeps it alive when the bomb is destroyed.
			effect.transform.parent = transform.parent;
			effect.SetActive (true);
			StartCoroutine(RemoveObject(1.5f));

			// On the game controller, as this bomb is gone before then.
			GameController.SharedController().StartCoroutine(EndExplosion(2.5f));

			StartCoroutine(StartExplosion());
		}
	}

	IEnumerator StartExplosion()
	{
		yield return new WaitForSeconds(1.0f);

		SoundManager.SharedController().PlayExplosionSound();
		// The blast is centred on this bomb's collider and reaches 20 units.
		ExplosionDamage(collider.bounds.center, 20.0f);
	}

	void ExplosionDamage(Vector3 center, float radius)
	{
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		for(int i = 0; i < hitColliders.Length; i++)
        {
			// Only colliders that are not this bomb, are not tagged TerrainTag, and carry
			// ObjectScript or HumanScript get AddExplosionForce with the bomb's position.
			if(hitColliders[i].gameObject != gameObject)
			{
			    if(hitColliders[i].tag != "TerrainTag")
			    {
					if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>())
					{
						hitColliders[i].SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
					}
			    }
			}
		}
	}

	IEnumerator RemoveObject(float delay)
	{
		yield return new WaitForSeconds(delay);

		GameController.SharedController().TogglePlaceBomb();
		Destroy(gameObject);
	}

	IEnumerator EndExplosion(float delay)
	{
		yield return new WaitForSeconds (delay);

		Destroy (effect);
	}
}
