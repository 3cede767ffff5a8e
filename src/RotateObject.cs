using UnityEngine;

public class RotateObject : MonoBehaviour {
	
	/// <summary>
	/// Degrees per second about each local axis, so the result does not depend on frame rate.
	/// </summary>
	public Vector3 axisSpeed;
	
	// Update is called once per frame
	void Update () {
		// Rotate our object by our set speed, and make it frame independent.
		transform.Rotate(axisSpeed * Time.deltaTime);
	}
}
