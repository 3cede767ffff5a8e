using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A named pool of instances of one prefab. Instances belong to the pool's object, so destroying
/// the pool object removes them.
/// </summary>
public class GameObjectPool : MonoBehaviour {
	private static Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();
	
	public string _poolName;
	public Transform _prefab;
	
	private Stack<Transform> _released = new Stack<Transform>();
	private bool _started;
	
	// A pool placed in a scene starts itself.
	private void Start() {
		StartPooling();
	}
	
	/// <summary>
	/// Registers the pool under its name; starting twice changes nothing.
	/// </summary>
	public void StartPooling() {
		if(_started) {
			return;
		}
		_started = true;
		pools[_poolName] = this;
	}
	
	public static GameObjectPool GetPool(string name) {
		GameObjectPool pool;
		pools.TryGetValue(name, out pool);
		return pool;
	}
	
	/// <summary>
	/// Reuses a released instance, or makes one from the prefab, places it and sends it OnPoolCreate.
	/// </summary>
	public Transform GetInstance(Vector3 position) {
		Transform instance = null;
		while(instance == null && _released.Count > 0) {
			instance = _released.Pop();
		}
		if(instance == null) {
			instance = Instantiate(_prefab) as Transform;
			instance.parent = transform;
		}
		instance.position = position;
		instance.gameObject.SendMessage("OnPoolCreate", this, SendMessageOptions.DontRequireReceiver);
		return instance;
	}
	
	public void ReleaseInstance(Transform instance) {
		instance.gameObject.SendMessage("OnPoolRelease", SendMessageOptions.DontRequireReceiver);
		_released.Push(instance);
	}
}
