/*
 * Orbits the camera around a target: first an opening spin, then mouse or single-touch drags that
 * turn it, and an eased return to a stored offset once the drag ends. Start and the end of the
 * spin record the camera's position and angle offsets from the target, and RevertCamera steers
 * back to them. shouldRevert links the two: a drag sets it, and RevertCamera clears it once the
 * camera is close enough. After SetupForRagdoll, each frame also keeps the camera at a fixed world
 * offset from the ragdoll and aims it there.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	
	public Transform target;
	public float speed;
	/// <summary>
	/// A drag sets this, and RevertCamera clears it when done; while it is set, frames with no drag
	/// run the return.
	/// </summary>
	private bool shouldRevert;
	[HideInInspector] public bool startingRotation;
	/// <summary>
	/// SetMinMaxPositions sets these to 0.9 below and 0.6 above the camera's height at the time of
	/// the call.
	/// </summary>
	private float minYPos;
	private float maxYPos;
	private bool isIndependent;
	private Transform ragdoll;
	
	Vector3 posDiff = Vector3.zero;
	Vector3 angleDiff = Vector3.zero;
	Vector3 rPosDiff = Vector3.zero;
	Vector3 rAngleDiff = Vector3.zero;
	
	void Start () {
		startingRotation = true;
		posDiff = new Vector3(transform.localPosition.x - target.localPosition.x, transform.localPosition.y - target.localPosition.y, transform.localPosition.z - target.localPosition.z);
		// Angles are subtracted per component without wrapping; RevertCamera adds them back and
		// passes the sum to Quaternion.Euler, which accepts any angle.
		angleDiff = new Vector3(transform.localEulerAngles.x - target.localEulerAngles.x, transform.localEulerAngles.y - target.localEulerAngles.y, transform.localEulerAngles.z - target.localEulerAngles.z);
		SetMinMaxPositions();
	}
	
	void Update () 
	{
		if(startingRotation)
		{
			// Spins 2.5 degrees per frame around the target. The spin ends once the yaw lands
			// within one step above 0, between 0 and 2.5 degrees.
			transform.RotateAround(target.position, Vector3.down, 2.5f);
			if(transform.localEulerAngles.y >= 0)
			{
				if(transform.localEulerAngles.y < 2.5f)
				{
					startingRotation = false;
					// Takes the offsets again because the spin has moved the camera since Start
					// measured them.
					posDiff = new Vector3(transform.localPosition.x - target.localPosition.x, transform.localPosition.y - target.localPosition.y, transform.localPosition.z - target.localPosition.z);
					angleDiff = new Vector3(transform.localEulerAngles.x - target.localEulerAngles.x, transform.localEulerAngles.y - target.localEulerAngles.y, transform.localEulerAngles.z - target.localEulerAngles.z);
					SetMinMaxPositions();
				}
			}
			
			// No input handling or ragdoll following runs until the spin ends.
			return;
		}
		
		// Desktop turns the camera with mouse drags, and Android and iPhone with touch.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// Drags are ignored while GameController reports its controls in use.
			if(Input.GetMouseButton(0) && !GameController.SharedController().isUsingControls)
			{
				RotateCamera(Input.GetAxis("Mouse X"), false);
			}
			else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && shouldRevert)
			{
				RevertCamera();
			}
		}
		else
		{
			if(!GameController.SharedController().isUsingControls && Input.touchCount == 1)
			{
				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Moved)
				{
					// A 10-pixel touch move gives val -1, and a turn of -speed degrees around down
					// equals speed degrees around up, the same turn as a Mouse X of 1.
					RotateCamera(-touch.deltaPosition.x * 0.1f, true);
				}
			}
			else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && shouldRevert)
			{
				RevertCamera();
			}
		}
		
		if(isIndependent)
		{
			// This runs after input handling, so in ragdoll mode it overrides that frame's
			// position, and LookAt overrides its rotation.
			Vector3 pos = new Vector3(ragdoll.position.x + rPosDiff.x, ragdoll.position.y + rPosDiff.y, ragdoll.position.z + rPosDiff.z);
			transform.position = pos;
			transform.LookAt(ragdoll.position);
		}
	}
	
	private void RotateCamera(float val, bool touch)
	{
		// Height bounds are taken only on the first drag frame after a return has finished, not on
		// every frame of a drag.
		if(!shouldRevert)
		{
			SetMinMaxPositions();
		}
		
		if(touch)
		{		
			transform.RotateAround(target.position, Vector3.down, val * speed);
		}
		else
		{
			transform.RotateAround(target.position, Vector3.up, val * speed);
		}
		shouldRevert = true;
	}
	
	private void RevertCamera()
	{
		// Keeps the camera's current height and eases only x and z toward the target plus offset,
		// closing 3 times deltaTime of the remaining gap each frame.
		Vector3 pos = new Vector3(target.localPosition.x + posDiff.x, transform.localPosition.y, target.localPosition.z + posDiff.z);
		transform.localPosition = Vector3.Lerp(transform.localPosition, pos, Time.deltaTime * 3.0f);
		
		Vector3 rot = new Vector3(target.localEulerAngles.x + angleDiff.x, target.localEulerAngles.y + angleDiff.y, target.localEulerAngles.z + angleDiff.z);
		transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(rot), Time.deltaTime * 3.0f);
		
		float dist = Vector3.Distance(transform.localPosition, pos);
		// The goal point shares the camera's height, so this check ends the return on horizontal
		// closeness alone.
		if(dist < 0.05f)
		{
			shouldRevert = false;
		}
	}
	
	private void SetMinMaxPositions()
	{
		minYPos = transform.localPosition.y - 0.9f;
		maxYPos = transform.localPosition.y + 0.6f;
	}
	
	public void SetupForRagdoll(Transform trg)
	{
		ragdoll = trg;
		// Stored in world space, unlike the local offsets, so the camera keeps the same world
		// displacement from the ragdoll.
		rPosDiff = new Vector3(transform.position.x - trg.position.x, transform.position.y - trg.position.y, transform.position.z - trg.position.z);
		rAngleDiff = new Vector3(transform.eulerAngles.x - trg.eulerAngles.x, transform.eulerAngles.y - trg.eulerAngles.y, transform.eulerAngles.z - trg.eulerAngles.z);
		isIndependent = true;
	}
}
