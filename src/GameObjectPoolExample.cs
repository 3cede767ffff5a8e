/*
 * Asks the "Explosions" pool for an instance at the origin every frame.
 */
using UnityEngine;

public class GameObjectPoolExample : MonoBehaviour {
	void Start(){
	}

	void Update() {
		GameObjectPool pool = GameObjectPool.GetPool("Explosions");
		pool.GetInstance(Vector3.zero);
	}
}
