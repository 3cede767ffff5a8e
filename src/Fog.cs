using UnityEngine;

public class Fog : MonoBehaviour {
	
	public Color fogColor;

	// Use this for initialization
	void Start () {
		// Applied once at start; later edits to fogColor have no effect.
		RenderSettings.fogColor = fogColor;
	}
}
