/*
 * On touching the Player, asks GameController to play an explosion for this object and reports the
 * hit to GoatController by object name.
 */
using UnityEngine;

public class ExplosiveScript : MonoBehaviour {
	
	public ExplosiveScript() {
	}
	
	void Start () {
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			GameController.SharedController().PlayExplosion(gameObject);
			GoatController.SharedController().Hit(transform.name);
		}
	}
}
