using UnityEngine;

// Attach this code to a trigger
// Make sure you add your level to your build settings!
public class LevelJump : MonoBehaviour {

	// Set this to your desired level name
	public string levelName;
	
	/// <summary>
	/// Any collider entering the trigger loads the level, not only the player.
	/// </summary>
	void OnTriggerEnter() {
		Application.LoadLevel(levelName);
	}
}
