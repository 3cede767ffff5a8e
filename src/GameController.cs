/*
 * Runs one timed round of the goat game. Start sets the clock and the dynamite allowance, giving a
 * longer clock and no cap when unlimited dynamite is bought or the pro flag is set. Update passes
 * keyboard input to the goat and counts the clock down once the loading label is hidden, while the
 * joystick and button callbacks drive walking, running, jumping, attacking and bombs. Other
 * scripts reach the first instance through SharedController to add score, change time or play
 * explosions. canPlaceBomb allows one bomb at a time: PlaceBomb clears it, and the spawned bomb
 * sets it again through TogglePlaceBomb before destroying itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake and returned by SharedController; later instances
    /// never replace it.
    /// </summary>
    static GameController sharedInstance;
    [HideInInspector]
    public bool isUsingControls;
    /// <summary>
    /// countingLabel is shared: each bomb takes it over to show its countdown, and PlaceBomb uses
    /// it for the out-of-bombs message.
    /// </summary>
    public UILabel scoreLabel, timeLabel, msgLabel, bonusLabel, cheerLabel, loadingLabel, countingLabel;
    public GameObject explosionEffect;
    public GameObject goatBomb;
    public GameObject trainGroup;

    /// <summary>
    /// Seconds left in the round, lowered every frame by UpdateTime and changed by IncreaseTime and
    /// DecreaseTime.
    /// </summary>
    float time;
    int score;
    /// <summary>
    /// Bombs left this round; -1 marks the unlimited case, where PlaceBomb ignores the count and
    /// keeps decrementing it.
    /// </summary>
    int maxBombCount;
    /// <summary>
    /// True while no bomb is ticking; PlaceBomb clears it and TogglePlaceBomb sets it back.
    /// </summary>
    bool canPlaceBomb;

    [HideInInspector]
    public bool createNewTrain = false;

    void Awake()
    {
        if (sharedInstance == null)
            sharedInstance = this;
    }

    void Start()
    {
        createNewTrain = false;
        isUsingControls = false;
        canPlaceBomb = true;
        time = 90.0f;
        maxBombCount = 5;
		
		// With no Controller present these checks are skipped, and the 90-second, 5-bomb defaults
		// stand.
		if (Controller.SharedController())
        {
			if(Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion)
			{
	            time = 150.0f;
	            maxBombCount = -1;
   			}
        }

        loadingLabel.text = "Loading...\nFind the Carrots\n to get more time";

        if(explosionEffect)
        {
            explosionEffect.SetActive(false);
        }

        // The time is cast to int before dividing, so 90 shows as 01:30 and 150 as 02:30.
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;
        timeLabel.text = "Time: " + minutes.ToString("00") + ":" + seconds.ToString("00");
        score = 0;
        msgLabel.gameObject.SetActive(false);
        bonusLabel.gameObject.SetActive(false);
        cheerLabel.gameObject.SetActive(false);

        // On phones the loading label stays up for a fixed wait. Elsewhere it is hidden at once,
        // which starts the clock straight away because Update only counts time while the label is
        // hidden.
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(RemoveLoadingLabel());
        }
        else
        {
            loadingLabel.gameObject.SetActive(false);
        }

        countingLabel.text = string.Empty;

        if(AdManager.SharedController())
        {
            AdManager.SharedController().ShowLeadboltLevelStart();
        }
    }

    void Update()
    {
		// Arrow keys do nothing while the goat is exploding, so input cannot break into that
		// state.
		if(Input.GetKeyDown(KeyCode.UpArrow) && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown)
		{
			GoatController.SharedController().Jump();
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow) && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown)
		{
			GoatController.SharedController().Attack();
		}
		
		// The B key goes straight to PlaceBomb, without the goat-state, camera and loading checks
		// that On_ButtonDown makes first.
		if(Input.GetKeyDown(KeyCode.B))
		{
			PlaceBomb();
		}
		
        // The clock stays frozen while the loading label is showing.
        if(!loadingLabel.gameObject.activeSelf)
            UpdateTime();
    }

    public static GameController SharedController()
    {
        return sharedInstance;
    }

    public void UpdateScore(int val, string name)
    {
        // Points arriving after time is up, and values of zero or less, are dropped without
        // touching the labels.
        if (time <= 0)
            return;

        if (val <= 0)
            return;

        // For example, val 50 with name "Car" shows "Car +50" and raises the score by 50.
        bonusLabel.text = name + " +" + val;
        score = score + val;
        scoreLabel.text = "Score: " + score;
        bonusLabel.gameObject.SetActive(true);
        StartCoroutine(HideBonus());
    }

    public void IncreaseTime()
    {
        time += 30.0f;

        msgLabel.text = "Time Extended";
        // The label is turned off and then on, so it goes through enabling again even if it was
        // already showing.
        msgLabel.gameObject.SetActive(false);
        msgLabel.gameObject.SetActive(true);
        StartCoroutine(HideMsgLabel());
        SoundManager.SharedController().PlayTimeIncrementSound();
    }

    public void DecreaseTime()
    {
        time -= 10.0f;

        // The value is clamped at zero, so the next UpdateTime takes it below zero and ends the
        // round.
        if (time < 0)
            time = 0;

        msgLabel.text = "Time Reduced";
        msgLabel.gameObject.SetActive(false);
        msgLabel.gameObject.SetActive(true);
        StartCoroutine(HideMsgLabel());
        SoundManager.SharedController().PlayTimeIncrementSound();
    }

    IEnumerator HideMsgLabel()
    {
        yield return new WaitForSeconds(1.0f);

        msgLabel.gameObject.SetActive(false);
    }

    IEnumerator RemoveLoadingLabel()
    {
        float waitTime = 7.0f;

        // GamePlayScene2 waits 9 seconds instead of 7.
        if(Application.loadedLevelName == "GamePlayScene2")
        {
            waitTime = 9.0f;
        }

        yield return new WaitForSeconds(waitTime);

        if(loadingLabel.gameObject.activeSelf)
        {
            loadingLabel.gameObject.SetActive(false);
        }
    }

    IEnumerator HideBonus()
    {
        yield return new WaitForSeconds(1.0f);

        bonusLabel.gameObject.SetActive(false);
    }

    /* JOYSTICK DELEGATES */
    void On_JoystickTouchStart(MovingJoystick move)
    {
        isUsingControls = true;
    }

    void UpdateTime()
    {
        // For example, time 0.01 with a deltaTime of 0.02 gives -0.01, which sends this frame to
        // the end-of-round branch.
        time -= Time.deltaTime;

        if (time >= 0)
        {
            int minutes = (int)time / 60;
            int seconds = (int)time % 60;
            timeLabel.text = "Time: " + minutes.ToString("00") + ":" + seconds.ToString("00");
        }
        else if (time <= 0)
        {
            // An active msgLabel is what keeps this from running twice. The first frame past zero
            // shows the message, ragdolls the goat and submits the score; later frames find the
            // label active and skip all of it.
            if (!msgLabel.gameObject.activeSelf)
            {
                msgLabel.text = "Time is up, Please Restart";
                msgLabel.gameObject.SetActive(true);
                GoatController.SharedController().CreateRagdoll();
				
				if (Controller.SharedController()) 
				{
					CalculateAndSubmitScore();
				}
            }
        }
    }
	
	public void CalculateAndSubmitScore()
	{
		// SetScore reports whether this is a new high score, and only then do the cheer label and
		// sound appear.
		bool highscore = Controller.SharedController().SetScore(score);
		
		if(highscore)
		{
			cheerLabel.gameObject.SetActive(true);
			SoundManager.SharedController().PlayCheerSound();
		}
		
		// Only scores above zero are sent to the leaderboard, and only on iPhone; the Android
		// branch does nothing.
		if (score > 0) 
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer) 
			{
				KTGameCenter.SharedCenter().SubmitScore(score, Controller.leaderboardId);
			} 
			else if (Application.platform == RuntimePlatform.Android) 
			{
				
			}
		}
	}

    void On_JoystickMoveStart(MovingJoystick move)
    {
        // Both the start of a move and each move go through ApplyWalkOrRunAnimation, which uses
        // the same blocking checks as the buttons.
        ApplyWalkOrRunAnimation(move);
		
        isUsingControls = true;
    }

    void On_JoystickMove(MovingJoystick move)
    {
        ApplyWalkOrRunAnimation(move);
		
        isUsingControls = true;
    }

    void On_JoystickMoveEnd(MovingJoystick move)
    {
        // On release the goat goes idle unless it is exploding or dead, so releasing the stick
        // does not override those states.
        if (GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
            && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
            && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
        {
            GoatController.SharedController().BecomeIdle();
        }

        isUsingControls = false;
    }

    void On_JoystickTap(MovingJoystick move)
    {
    }

    void On_JoystickDoubleTap(MovingJoystick move)
    {
    }

    void On_JoystickTouchUp(MovingJoystick move)
    {
        isUsingControls = false;
    }

    void On_ButtonDown(string buttonName)
    {
        // The checks run in order: dying or elevating, then the camera's starting rotation, then a
        // loading label that is still showing.
        if(GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying || GoatController.SharedController().isElevating)
        {
            return;
        }

        if(Camera.main.GetComponent<CameraScript>().startingRotation)
        {
            return;
        }
        
		// While the loading label is showing, input only gets through if the goat is exploding or
		// dead.
		if(loadingLabel.gameObject.activeSelf && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		   GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
        {
            return;
        }

        // A JumpButton press while the goat is exploding or dead fails this test and matches no
        // later name, so it does nothing.
        if (buttonName.Equals("JumpButton") && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && 
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
        {
            GoatController.SharedController().Jump();
        }
        else if (buttonName.Equals("BombButton"))
        {
            PlaceBomb();
        }
        else if (buttonName.Equals("AttackButton"))
        {
            // The attack button checks no goat state, unlike the right-arrow key.
            GoatController.SharedController().Attack();
        }
    }

    void ApplyWalkOrRunAnimation(MovingJoystick stick)
    {
        if(GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying ||
            GoatController.SharedController().isElevating)
        {
            return;
        }

        if(Camera.main.GetComponent<CameraScript>().startingRotation)
        {
            return;
        }
        
		if(loadingLabel.gameObject.activeSelf && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		   GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		   && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
        {
            return;
        }

        // A stick pushed at least halfway up (axis y of 0.5 or more) runs the goat. Anything
        // lower, including sideways or down, walks it. Both pass the stick's value on.
        if (stick.joystickAxis.y >= 0.5f)
        {
            GoatController.SharedController().Run(stick.joystickValue);
        }
        else
        {
            GoatController.SharedController().Walk(stick.joystickValue);
        }
    }

    public void PlayExplosion(GameObject obj)
    {
        // Stopping the named RemoveExplosion cancels a hide still pending from an earlier
        // explosion, so the shared effect gets a fresh 3-second timer.
        StopCoroutine("RemoveExplosion");
        StopCoroutine("RemoveExplosive");

        GoatController.SharedController().Explode();

        // The single shared effect is turned off, moved and turned on again, so it restarts at the
        // new position.
        explosionEffect.SetActive(false);
        explosionEffect.transform.position = obj.transform.position;
        explosionEffect.SetActive(true);
        StartCoroutine("RemoveExplosion", 3.0f);
        StartCoroutine(RemoveExplosive(obj, 1.0f));
    }

    IEnumerator RemoveExplosion(float delay)
    {
        yield return new WaitForSeconds(delay);

        explosionEffect.SetActive(false);
    }

    IEnumerator RemoveExplosive(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);

        Destroy(obj);
    }

    void PlaceBomb()
    {
        if(canPlaceBomb)
        {
            // Unlimited dynamite or the pro flag lets a bomb through even when the count is zero
            // or below.
            if(maxBombCount > 0 || Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion)
            {
                maxBombCount--;
                // No other bomb can be placed until this one's RemoveObject calls TogglePlaceBomb.
                canPlaceBomb = false;

                GameObject dynamite = Instantiate(goatBomb, GoatController.SharedController().transform.position, goatBomb.transform.rotation) as GameObject;            
                dynamite.GetComponent<GoatBombScript>().Set();
                // StartCount runs once a second, starting after one second, and counts down from 5
                // on countingLabel.
                dynamite.GetComponent<GoatBombScript>().InvokeRepeating("StartCount", 1f, 1f);
            }
            else
            {
                // With no bombs left, this message stays in the counting label for one second.
                countingLabel.text = "Sorry, you only get\n 5 per round";
                StartCoroutine(RemoveMsg());
            }
        }
    }

    IEnumerator RemoveMsg()
    {
        yield return new WaitForSeconds(1.0f);

        countingLabel.text = string.Empty;
    }

    public void TogglePlaceBomb()
    {
        canPlaceBomb = true;
    }
}
