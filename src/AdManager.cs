/*
 * Keeps one ad object alive across scene loads and shows ads from three networks, each skipped
 * when the Controller reports the pro build or either unlimited purchase. Awake keeps the first
 * instance and destroys later copies, and SharedController returns that first one. Start shows a
 * LeadBolt ad at once and starts a coroutine that, after a delay, creates the AppFireworks tracker
 * and opens its session. ShowAppFirework calls into that tracker, so it needs the coroutine to
 * have finished first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdManager : MonoBehaviour
{
 	private static AdManager sharedInstance = null;
    private AndroidJavaObject appTracker;

    static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>()
    {
        {"Android", "copy your Android RevMob App ID here"}, // add your Android App Id
        {"IOS", "YOUR_IOS_REVMOB_APP_ID"},
    };	
	
	void Awake() 
	{
		if (sharedInstance == null) 
		{
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		} 
		else 
		{
			Destroy(gameObject);
		}
	}
	
    void Start ()
    {
        ShowLeadboltStartingAd();

        StartCoroutine(InitializeAppfireworks());
    }	

    private void ShowLeadBoltAd(string leadBoltId)
    {
		// The same three checks guard ShowAppFirework and ShowApplovin, so any one of them turns
		// off all ads.
		if(Controller.SharedController().isProVersion || Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().IsUnlimitedDynamitePurchased())
			return;
        
        // Builds the Java plugin from the current Unity activity and asks it to load the ad for
        // the given id; the using block disposes the Java wrapper once the call returns.
        var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var act = up.GetStatic <AndroidJavaObject> ("currentActivity");        
        using (var pluginInstance = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", act))
        {
            pluginInstance.Call("loadAd", leadBoltId);
        }
    } 
 	
 	public IEnumerator InitializeAppfireworks()
    {
        // Until this wait of about ten seconds ends, appTracker stays null.
        yield return new WaitForSeconds(10.1f);
        var uPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject act = uPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        appTracker = new AndroidJavaObject("com.appfireworks.unity.android.AppFireworksUnity", act);
        appTracker.Call("startSession", "YOUR_APPFIREWORKS_APP_KEY");
            
    }//InitializeAppfireworks    
    
    private void ShowAppFirework(string module, string locationCode)
    {
		if(Controller.SharedController().isProVersion || Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().IsUnlimitedDynamitePurchased())
			return;
        // Calls the Java method whose name is passed as module, with the location code as its
        // argument.
        appTracker.Call(module, locationCode);
    }
	
	public static AdManager SharedController () 
	{
		return sharedInstance;
	}
	
	public void ShowApplovin()
	{
		if(Controller.SharedController().isProVersion || Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().IsUnlimitedDynamitePurchased())
			return;
				
		AppLovin.ShowInterstitial();
	}
	
	public void ShowLeadboltStartingAd()
	{
		ShowLeadBoltAd("YOUR_LEADBOLT_STARTING_AD_ID");
	}
	
	public void ShowLeadboltLevelEndAd()
	{
		ShowLeadBoltAd("YOUR_LEADBOLT_LEVEL_AD_ID");
	}
	
	/// <summary>
	/// This passes the same id string as ShowLeadboltLevelEndAd, so both load the same placement.
	/// </summary>
	public void ShowLeadboltLevelStart()
	{
		ShowLeadBoltAd("YOUR_LEADBOLT_LEVEL_AD_ID");
	}
}
