using UnityEngine;

// Kept public and non-specific so it can be reused in other projects.
/// <summary>
/// Scene display and switcher.
/// </summary>
public class SceneDisplayAndSwitcher : MonoBehaviour
{
	/// <summary>
	/// The scene display name.
	/// </summary>
	public string SceneDisplayName = "Scene01"; // Used to display which scene is now active.
	
	/// <summary>
	/// The previous scene.
	/// </summary>
	public int PreviousScene = 0;
	
	/// <summary>
	/// The next scene.
	/// </summary>
	public int NextScene = 2;

	// This function will be called when we wish to draw graphic user interface elements.
	void OnGUI ()
	{
		// Draw box
		GUI.Box(new Rect(10,10,200,75),"Current Scene:" + "\n" + SceneDisplayName);
		
		// Draw previous button, and load associated level if pressed.
		if (GUI.Button(new Rect(20,55,80,20),"Previous")) {
			// PreviousScene and NextScene are build indices, so reordering scenes in the build
			// settings changes where these buttons lead.
			Application.LoadLevel(PreviousScene);
		}
		
		// Draw next button, and load associated level if pressed.
		if (GUI.Button(new Rect(120,55,80,20),"Next")) {
			Application.LoadLevel(NextScene);
		}
	}
}
