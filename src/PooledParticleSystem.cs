/*
 * OnPoolCreate keeps the owning pool and restarts the particle system with its renderer shown,
 * while OnPoolRelease stops, clears and hides it. Update hands the object back to that pool once
 * its particles have died.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class PooledParticleSystem : MonoBehaviour {
	private GameObjectPool _pool;
	
	private void OnPoolCreate(GameObjectPool pool) {
		_pool = pool;
		
		renderer.enabled = true;
		particleSystem.time = 0f;
		particleSystem.Clear(true);
		particleSystem.Play(true);
	}
	
	private void OnPoolRelease() {
		particleSystem.Stop();
		particleSystem.time = 0f;
		particleSystem.Clear(true);
		renderer.enabled = false;
	}
	
	private void Update() {
		// Check to see if the particle system has expired
		if(!particleSystem.IsAlive(true) && renderer.enabled) {
			_pool.ReleaseInstance(transform);
		}
	}
}
