/*
 * Turns taps on menu and in-game buttons into game actions, choosing the action by the tapped
 * object's own name. The cases call into the shared Controller, GameController and AdManager
 * singletons. Map3 and Map4 go through CheckForGamePlay, which starts play only in the pro version
 * and otherwise opens a store page. Home and restart do nothing while the loading label is shown.
 */
using UnityEngine;

public class TapHandler : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		// The case is chosen by the GameObject's name, so renaming a button in the scene unhooks
		// it; a name with no case does nothing.
		switch (transform.name) {
			case "Map1Button":
				Controller.SharedController().StartGamePlay(1);
			break;
			case "Map2Button":
				Controller.SharedController().StartGamePlay(2);
			break;
			case "HomeButton":
				// While the loading label is active the tap is ignored, so no score is submitted
				// and no scene is loaded.
				if (GameController.SharedController().loadingLabel.gameObject.activeSelf) {
					return;
				}
				// The score is submitted only when unlimited time is purchased or the game is the
				// pro version.
				if (Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion ) {
					GameController.SharedController().CalculateAndSubmitScore();
				}
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("MainMenuScene");
			break;
			case "Map3Button":
				CheckForGamePlay(3);
			break;
			case "Map4Button":
				CheckForGamePlay(4);
			break;
			case "RestartButton":
				if (GameController.SharedController().loadingLabel.gameObject.activeSelf) {
					return;
				}
				if (Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion ) {
					GameController.SharedController().CalculateAndSubmitScore();
				}
				AdManager.SharedController().ShowApplovin();
				// Reloads the current scene by its own name, so the same level restarts from its
				// initial state.
				Application.LoadLevel(Application.loadedLevelName);
			break;
			case "GameCenterButton":
				if(Application.platform == RuntimePlatform.IPhonePlayer){
					KTGameCenter.SharedCenter().ShowLeaderboard();
				}else if(Application.platform == RuntimePlatform.Android){
					
				}
			break;
			case "AchievementsButton":
				if(Application.platform == RuntimePlatform.IPhonePlayer){
					KTGameCenter.SharedCenter().ShowAchievements();
				}else if(Application.platform == RuntimePlatform.Android){
					
				}
			break;
			case "RestoreButton":
				Controller.SharedController().RestorePurchases();
			break;
			
			case "DynamiteUnlimited":
				// On Android this opens the pro package's store page instead of buying; elsewhere
				// the purchase starts only if it isn't already owned.
				if(Application.platform == RuntimePlatform.Android){
					Application.OpenURL("market://details?id=" + Controller.SharedController().androidProPackageName);
				}else{
					if(!Controller.SharedController().IsUnlimitedDynamitePurchased()){
						Controller.SharedController().PurchaseUnlimitedDynamite();
					}				
				}
			break;
			case "TimeUnlimited":
				if(Application.platform == RuntimePlatform.Android){
					Application.OpenURL("market://details?id=" + Controller.SharedController().androidProPackageName);
				}else{
					if(!Controller.SharedController().IsUnlimitedTimePurchased()){
						Controller.SharedController().PurchaseUnlimitedTime();
					}
				}
			break;
			case "RiderToggle":
				UIToggle radioToggle = gameObject.GetComponent<UIToggle>();
				
				print("value= " + radioToggle.value);
				Controller.SharedController().SetRiderValue(radioToggle.value);
			break;
				
		}
	}
	private void CheckForGamePlay(int level){
		// Checked in order: pro starts the level, then Android, then iOS; on any other platform a
		// non-pro tap does nothing.
		if (Controller.SharedController().isProVersion ) {
			Controller.SharedController().StartGamePlay(level);
		}else if(Application.platform == RuntimePlatform.Android){
			Application.OpenURL("market://details?id=" + Controller.SharedController().androidProPackageName);
		}else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// iOS 7 and later get a direct app link; earlier versions get an older store link form
			// for the same id.
			if(Controller.SharedController().iOSVersion >= 7){
				Application.OpenURL("itms-apps://itunes.apple.com/app/id" + Controller.SharedController().iosProAppleId);
			}else{
				Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.SharedController().iosProAppleId);
			}
		}
	}
}
