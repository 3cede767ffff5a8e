using UnityEngine;

/// <summary>
/// Fps counter.
/// </summary>
public class FpsCounter : MonoBehaviour
{	
	/// <summary>
	/// The current FPS.
	/// </summary>
	private float fps;
	
	/// <summary>
	/// Start time for the frame
	/// </summary>
	private double frameStartTime;
	
	/// <summary>
	/// Frame checker
	/// </summary>
	private int frame;
	
	/// <summary>
	/// Whether this instance should be shown or not.
	/// </summary>
	private bool bShow;
	
	// Use this for initialization
	void Start ()
	{		
		frameStartTime = Time.realtimeSinceStartup;
		bShow = true;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		++frame;
		// Shows the whole frame count from each span just over one real second. For example, 58
		// frames in 1.02 seconds shows 58.00. Real time ignores timeScale.
		if (Time.realtimeSinceStartup - frameStartTime > 1) {
			fps = frame;
			frame = 0;
			frameStartTime = Time.realtimeSinceStartup;
		}
		
		// F1 toggles the overlay.
		if (Input.GetKeyDown(KeyCode.F1)) {
			if (bShow) {
				bShow = false;
			} else {
				bShow = true;
			}
		}
	}
	
	// This function will be called when we wish to draw graphic user interface elements.
	void OnGUI ()
	{		
		if(bShow){
			GUI.Label(new Rect(0,0,200,20),"FPS : " + fps.ToString("f2"));
		}
	}
}
