/*
 * Turns off an object's child renderers and its collider once it has been off screen for half a
 * second, and turns them back on when it becomes visible.
 */
using UnityEngine;
using System.Collections;

public class EnableDisable : MonoBehaviour {
	
	private bool isVisible = true;
	
	public EnableDisable()
	{
	}
	
	void Start () 
	{
	}
	
	void OnBecameVisible() 
	{
		ChangeVisibility(true);
	}
	
	void OnBecameInvisible() 
	{
		StartCoroutine(ConfirmChangeVisibility());
	}
	
	IEnumerator ConfirmChangeVisibility()
	{
		yield return new WaitForSeconds(0.5f);
		// Checking again after the delay means a short time off screen does not hide the object.
		if(!renderer.isVisible)
		{
			ChangeVisibility(false);
		}
	}
	
	private void ChangeVisibility(bool visible)
	{
		if(isVisible != visible)
		{
			isVisible = visible;
			foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>())
			{
				r.enabled = visible;
			}
			collider.enabled = visible;
		}
		// This object's own renderer is enabled on every call, so it stays on and can still report
		// becoming visible.
		renderer.enabled = true;
	}
}
