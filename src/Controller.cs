/*
 * Persistent controller that chooses leaderboard and achievement ids for the free or pro build and
 * handles in-app purchase results. It keeps the high score, purchase flags, achievement counters
 * and rider choice in PlayerPrefs. Awake keeps the first instance across scene loads;
 * SharedController returns it, and other scripts ask it for purchase state. Start picks the ids,
 * signs in to Game Center after a short delay and refreshes the menu labels. OnEnable attaches
 * KTInApp handlers a second later, and OnDisable removes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Controller : MonoBehaviour {
	
	private static Controller sharedInstance;

    public bool isProVersion;
    [HideInInspector] public static string leaderboardId;
    public static int swarmLeaderboardId;
    public string freeGCId = "com.soldabex.goat.madness.simulator.leaderboard";
    public string proGCId = "proid";
    public string[] freeGCAchIds;
    public string[] proGCIds;
    public string[] freeSwarmAchIds;
    public string[] proSwarmAchIds;
    public int freeSwarmId;
    public int proSwarmId;
    /// <summary>
    /// The Increase methods index this from 0 to 10, so the chosen inspector array needs at least
    /// 11 entries.
    /// </summary>
    private string[] achIds;

    // In-app items: unlimited dynamite, then unlimited time (CompletePurchase index 1, 2).
    public string[] inAppIds = { "unlimiteddynamite", "unlimitedtime" };
    public string androidProPackageName;
    public string iosProAppleId;

    public UILabel scoreLabel;
    public GameObject loadingTexture;
    public GameObject normal;
    /// <summary>
    /// Each achievement counter has its own PlayerPrefs key, so two counters must not share one.
    /// </summary>
    private string gasTankKey = "2eldaskdas";
    private string horsesKey = "Hhalsdk";
    private string sheepKey = "Soqwekdlask";
    private string carrotsKey = "Clawkdals";
    private string strawKey = "Stlkslkd";
    private string pumpkinsKey = "sadpop";
    private string cabbageKey = "aspdsaldaslk";
    private string hydrantKey = "zcxlk";
    private string streelightKey = "sa231op";
    private string cowsKey = "Ccklsadka";
    private string mailboxesKey = "Maskdas";
    private string riderKey = "Rider";
	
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
        if (isProVersion)
        {
            leaderboardId = proGCId;
            swarmLeaderboardId = proSwarmId;
        }
        else
        {
            leaderboardId = freeGCId;
            swarmLeaderboardId = freeSwarmId;            
        }


        int count = 0;
        if (isProVersion)
        {
            achIds = new string[proSwarmAchIds.Length];
            // Filling a new array keeps achIds apart from the inspector array.
            for (count = 0; count < proSwarmAchIds.Length; count++)
            {
                achIds[count] = proSwarmAchIds[count];
            }
        }
        else
        {
            achIds = new string[freeSwarmAchIds.Length];
            for (count = 0; count < freeSwarmAchIds.Length; count++)
            {
                achIds[count] = freeSwarmAchIds[count];
            }
        }

        SetupSwarm();
        // Sign-in waits 0.2 seconds inside its coroutine, while Reset runs at once in this Start.
        StartCoroutine(Authenticate());
		Reset();
	}

    void OnEnable()
    {
        StartCoroutine(SetupInAppIds());
    }

    void OnDisable()
    {
        KTInApp.SharedController().KTPurchaseSuccessful -= PurchaseSuccessful;
        KTInApp.SharedController().KTPurchaseFailed -= PurchaseFailed;
        KTInApp.SharedController().KTRestorePurchaseSuccessful -= RestoreSuccessful;
        KTInApp.SharedController().KTRestorePurchaseFailed -= RestoreFailed;                
    }

    private void SetupSwarm()
    {
    }
	
	private IEnumerator SetupInAppIds()
	{
		// Handlers are attached only after this one-second wait, so purchase events raised before
		// then are not handled here.
		yield return new WaitForSeconds(1.0f);
		KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
	}
    
    #region InAppPurchase Callbacks

    void PurchaseSuccessful(string productId)
    {
        print("purchase success of " + productId);
        // IndexOf plus one gives CompletePurchase its index: unlimiteddynamite gives 1 and
        // unlimitedtime gives 2, while an unknown id gives 0 and sets no flag.
        CompletePurchase(System.Array.IndexOf(inAppIds, productId) + 1);
    }

    void PurchaseFailed(string error)
    {
        print("purchase failed with error " + error);
    }

    void RestoreFailed(string error)
    {
        print("restore failed with error " + error);
    }

    void RestoreSuccessful(string productId)
    {
        print("restore success of " + productId);
        CompletePurchase(System.Array.IndexOf(inAppIds, productId) + 1);
    }
    #endregion
	
	private IEnumerator Authenticate()
	{
		yield return new WaitForSeconds(0.2f);
		KTGameCenter.SharedCenter().Authenticate();
	}
	
	public void Reset()
	{
		// Destroyed scene objects compare equal to null in Unity, so after a scene load the
		// objects are found again by name; normal is looked up only when loadingTexture is
		// missing.
		if(loadingTexture == null)
		{
			loadingTexture = GameObject.Find("Loading");
			normal = GameObject.Find("Normal");
		}
		loadingTexture.SetActive(false);
		normal.SetActive(true);
		
		if(scoreLabel == null)
		{
			scoreLabel =  GameObject.Find("ScoreLabel").GetComponent<UILabel>();
		}
		// GetScore reads 0 when no score is stored, so the first display is High Score: 0.
		scoreLabel.text = "High Score: " + GetScore();		
	}
	
	public static Controller SharedController () 
	{
		return sharedInstance;
	}
	
	public void PurchaseUnlimitedDynamite()
	{
		KTInApp.SharedController().PurchaseProduct(inAppIds[0]);
	}
	
	public void PurchaseUnlimitedTime()
	{
		KTInApp.SharedController().PurchaseProduct(inAppIds[1]);
	}
	
	public void RestorePurchases()
	{
		KTInApp.SharedController().RestorePurchases();
	}
	
	public int GetScore()
	{
		return PlayerPrefs.GetInt("HighestScore");
	}
	
	public bool SetScore(int score)
	{
		// Only a strictly higher score is saved; an equal score returns false.
		if(score > GetScore())
		{
			PlayerPrefs.SetInt("HighestScore", score);
			PlayerPrefs.Save();
			return true;
		}
		
		return false;
	}
	
	public void StartGamePlay(int level)
	{
		loadingTexture.SetActive(true);
		normal.SetActive(false);
		// Unused assets are unloaded before the scene named GamePlayScene plus the level loads;
		// for example, level 2 loads GamePlayScene2.
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("GamePlayScene" + level);	
	}
	
	private void CompletePurchase(int index)
	{
		if(index == 1)
		{
			// The purchase checks test only that the key exists, so the stored value does not
			// matter.
			PlayerPrefs.SetString("DM", "true");	
		}
		else if(index == 2)
		{
			PlayerPrefs.SetString("TM", "true");	
		}
		
		PlayerPrefs.Save();
		
		// Only the main menu is reloaded; in other scenes the flags are saved without a reload.
		if(Application.loadedLevelName == "MainMenuScene")
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
		
	public bool IsUnlimitedTimePurchased()
	{
		if(PlayerPrefs.HasKey("TM"))
		{
			return true;
		}
		return false;
	}

	public bool IsUnlimitedDynamitePurchased()
	{
		if(PlayerPrefs.HasKey("DM"))
		{
			return true;	
		}

		return false;
	}
	
	#region Achievement Stats
	
	public void IncreaseGasTankHit()
	{
		IncrementAchievementCount(gasTankKey, 10, achIds[0]);
	}
	
	public void IncreaseSheepHit()
	{
		IncrementAchievementCount(sheepKey, 8, achIds[1]);
	}
	
	public void IncreaseHorsesHit()
	{
		IncrementAchievementCount(horsesKey, 4, achIds[2]);
	}

	public void IncreaseHydrants()
	{
		IncrementAchievementCount(hydrantKey, 40, achIds[3]);
	}

	public void IncreaseStreelights()
	{
		IncrementAchievementCount(streelightKey, 40,  achIds[4]);
	}
	
	public void IncreaseCarrots()
	{
		IncrementAchievementCount(carrotsKey, 8,  achIds[5]);
	}

	public void IncreaseStraw()
	{
		IncrementAchievementCount(strawKey, 2, achIds[6]);
	}

	public void IncreasePumpkin()
	{

		IncrementAchievementCount(pumpkinsKey, 1, achIds[7]);
	}

	public void IncreaseCabbages()
	{
		IncrementAchievementCount(cabbageKey, 2, achIds[8]);
	}

	public void IncreaseCows()
	{
		IncrementAchievementCount(cowsKey, 5, achIds[9]);
	}

	public void IncreaseMailboxes()
	{
		IncrementAchievementCount(mailboxesKey, 15, achIds[10]);
	}
	
	private void IncrementAchievementCount(string key, int maxValue, string achId)
	{
		// A missing key reads as 0, so the first hit stores 1.
		int val = PlayerPrefs.GetInt(key);
		val++;	
		PlayerPrefs.SetInt(key, val);
		PlayerPrefs.Save();
		
		// Submits only when the count equals maxValue exactly, so it fires once: pumpkins on the
		// first hit, hydrants on the fortieth. On Android nothing is submitted.
		if(val == maxValue)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
                KTGameCenter.SharedCenter().SubmitAchievement(100, achId);
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
			}
		}
	}
	#endregion
	
	#region Customization Code
	
	public bool GetRiderValue()
	{
		// Only a stored 1 reads as true; a missing key gives 0, so the default is false.
		int val = PlayerPrefs.GetInt(riderKey);
		if(val == 1)
		{
			return true;
		}
		return false;
	}
	
	public void SetRiderValue(bool val)
	{
		if(val)
		{
			PlayerPrefs.SetInt(riderKey, 1);	
		}
		else
		{
			PlayerPrefs.SetInt(riderKey, 0);	
		}
		PlayerPrefs.Save();
	}
	
	#endregion	
	
	/// <summary>
	/// Reads the major version after removing "iPhone OS ". For example, "iPhone OS 6.1" gives 6
	/// and "iPhone OS 10.3" gives 10, and TryParse leaves 0 when it is not a number.
	/// </summary>
	public float iOSVersion {
		get {
			float version = -1;
			string osVersion = SystemInfo.operatingSystem.Replace ("iPhone OS ", string.Empty);
			// TryParse always assigns its out value, so the -1 set above is replaced either way.
			float.TryParse (osVersion.Split ('.')[0], out version);
			return version;
		}
	}
}
