/*
 * Sets up the main menu on start. It resets the shared Controller, hides the Game Center,
 * achievements and restore buttons on Android, and in the pro version hides both lock buttons and
 * sets the toggle from GetRiderValue. In any other version the toggle is hidden instead.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
	public GameObject lockButton;
	public GameObject lockButton2;
	public GameObject toggleButton;
	public GameObject gameCenterButton;
	public GameObject achievementsButton;
	public GameObject restoreButton;
	
	public UIImageButton dynamiteButton;
	public UIImageButton timeButton;
	
	void Start () {
		// Both Controller checks guard against no shared instance existing.
		if(Controller.SharedController())
		{
			Controller.SharedController().Reset();
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			gameCenterButton.SetActive(false);
			achievementsButton.SetActive(false);
			restoreButton.SetActive(false);
		}
		
		if(Controller.SharedController() && Controller.SharedController().isProVersion)
		{
			lockButton.SetActive(false);
			lockButton2.SetActive(false);
			bool timerOn = Controller.SharedController().GetRiderValue();
			toggleButton.GetComponent<UIToggle>().value = timerOn;
		}
		else
		{
			toggleButton.SetActive(false);
		}

	}

}
