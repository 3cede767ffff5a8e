/*
 * Component with an empty constructor and an empty Start, so attaching it adds no behavior of its
 * own.
 */
using UnityEngine;

public class CameraStopScript : MonoBehaviour {
	
	public CameraStopScript() {
	}
	
	void Start () {
	}
}
