using UnityEngine;

// Spawn an object if you fall off the world
public class Spawner : MonoBehaviour {
	
	// Where to respawn
	public Vector3 startPosition;
	
	// At what point do we respawn
	public float underY;
	
	// Use this for initialization
	void Start () {
		
		// At the start set our starting position
		transform.position = startPosition;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Keep updating our position
		// In case it physic hasn't initialized our position
		
		if (transform.position.y < underY) {
			// Only the position is reset. Any Rigidbody velocity is left as it was.
			transform.position = startPosition;
		}
	}
}
