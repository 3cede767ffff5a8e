using UnityEngine;

/*
 * If this script is not working:
 * Never scale a parent of an object with this affected.
 * 
 * In order to scale an affected object:
 * -Create a new empty object.
 * -Make the object a parent of the affected one.
 * -Now scale the parent.
 * 
*/ 
public class BillboardLaub : MonoBehaviour
{	
	/// <summary>
	/// The main cam transform.
	/// </summary>
	private Transform mainCamTransform;
	
	/// <summary>
	/// The cached transform.
	/// </summary>
	private Transform cachedTransform;

	// Use this for initialization
	void Start ()
	{
		// Cache the main camera and our own transform.
		mainCamTransform = Camera.main.transform;
		cachedTransform = transform;		
	}

	// Update is called once per frame
	void Update ()
	{
		Vector3 viewDir;
		// A z of zero or more in camera space means the object is in front of the camera.
		Vector3 localViewPoint = mainCamTransform.InverseTransformPoint(cachedTransform.position);

		// Only objects in front of the camera look towards it and are shown.
		if (localViewPoint.z >= 0f) {
			//Looks only 2D to the camera axis.
			viewDir = mainCamTransform.position - cachedTransform.position;
			// Zeroing x and z leaves only the height gap, so the target is the camera at the
			// object's own height. With the object at y 2 and the camera at (5,10,5), it looks at
			// (5,2,5), turning only about the vertical.
			viewDir.x = viewDir.z = 0f;
			// Help function lets us look to point.
			cachedTransform.LookAt(mainCamTransform.position - viewDir);
			
			// Needs a Renderer on this object; it is hidden whenever it falls behind the camera.
			renderer.enabled = true;
		}else {
			renderer.enabled = false;
		}
	}
}
