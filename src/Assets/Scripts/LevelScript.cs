using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// Per-level singleton that keeps this level's counters, turns pickups and kills into score popups,
/// and drives the HUD, ads and the end of the level.
/// </summary>
public class LevelScript : MonoBehaviour
{
	//all script specified in level script
	public static LevelScript instance;
	int _bulletsFired;
	int _pickupsTaken;
	int _gemsTaken;
	int _workerFreed;
	int _enemykilled;
	
	public LevelNumberType levelNumber;
	
	/// <summary>
	/// These stay -1 until Awake or Start sets them, so reading them earlier gives -1.
	/// </summary>
	short _lives = -1;
	short _bullets = -1;
	int _gemsInlevelCount = -1;
	int _collectedGemsCount = -1;
	int _score = -1;
	int _captivesSaved = -1; //captives are the slaves and other people such as the old women and the mage;
							//they may only leave with the player
	//if the goal is to capture the mage then the mage is considdered a gem

	bool _gamePaused = false;

	//some other global values
	const int BULLETUP = 6;
	const int GUNSCORE = 250;
	const int APPLESCORE = 500;
	const int PICKAXE = 750;
	const int CHERRY = 500;
	const int GEMSCORE = 150;
	const int COOKIE = 375;
	const int BOXOCRYSTALS = 750;
	const int ALIENSQUID = 250;
	const int ALIENFLY = 375;
	const int ALIENWORM = 375;
	const int GUARD = 500;
	const int SNAKE = 500;
	const int BEAST = 750;
	const int MAXLEVEL = 22;

	bool _levelStarted = false;

	#region level_class_properties
	public bool levelStarted
	{
		get { return _levelStarted; }
	}
	public int bulletsFired
	{
		get
		{
			return _bulletsFired;
		}
		set
		{
			_bulletsFired = value;
		}
	}
	public int pickupsTaken
	{
		get
		{
			return _pickupsTaken;
		}
		set
		{
			_pickupsTaken = value;
		}
	}
	public int gemsTaken
	{
		get
		{
			return _gemsTaken;
		}
		set
		{
			_gemsTaken = value;
		}
	}
	public int enemyKilled
	{
		get
		{
			return _enemykilled;
		}
		set
		{
			_enemykilled = value;
		}
	}
	public int workerFreed
	{
		get
		{
			return _workerFreed;
		}
		set
		{
			_workerFreed = value;
		}
	}
	public int levelIndex { get; set; }
	
	public bool isLastLevel
	{
		get
		{
			// levelNumber is zero-based, so with MAXLEVEL 22 the last level is levelNumber 21.
			return (MAXLEVEL == ( ((int)levelNumber)+1)  );
		}
	}
	public int maxCaptivesToSave { get; set; }
	public bool gamePaused{
		get { return _gamePaused; }
		set { 
			_gamePaused = value; 
			// timeScale is global, so 0 freezes physics and any WaitForSeconds here until
			// unpausing sets it back to 1.
			if( _gamePaused ){
				GameScreenFadeOut();
				Time.timeScale = 0;
				// The pause button is hidden while paused, and GameScreenFadeIn shows it again.
				LevelHudScript.instance.pauseButton.Hide(0);    
			}else{
				 GameScreenFadeIn();
				 Time.timeScale = 1;
			}
		}
	}
	public bool levelCompleted{ get; set; }
	/// <summary>
	/// Player lives, starts with a value of three
	/// </summary>
	public short lives
	{
		get {
			return _lives;
		}
		set {
			_lives = value;
			
			//test for lives, if zero then caller EndOfLevelReached method.
			if(value == 0)
			{
				// Invoke finds the method by name, so renaming EndOfLevelReached would break this
				// call with no compile error.
				Invoke("EndOfLevelReached",1.5f);
			}
		}
	}

	/// <summary>
	/// The total amount of gems in a certain level
	/// </summary>
	public int gems
	{
		get
		{
			return _gemsInlevelCount;
		}
		set
		{
			_gemsInlevelCount = value;
		}
	}
	/// <summary>
	/// Amount of gems collected in level
	/// </summary>
	public int gemsCollected
	{
		get
		{
			return _collectedGemsCount;
		}
		set
		{
			_collectedGemsCount = value;
			// This setter needs LevelHudScript.instance to exist. Start writes the field directly
			// so it skips the HUD.
			LevelHudScript.instance.SetGemLabel();
		}
	}

	public int captivesSaved
	{
		get
		{
			return _captivesSaved;
		}
		set
		{
			_captivesSaved = value;
			LevelHudScript.instance.UpdateCaptiveAvatars(value);
		}
	}

	/// <summary>
	/// Count of guns in the level;
	/// </summary>
	public int gunsToFind
	{
		// This counts the tagged objects on every read, at the time of the call.
		get{	return GameObject.FindGameObjectsWithTag("Gun").Length; }
	}

	/// <summary>
	/// Player score;
	/// </summary>
	public int score
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;
			LevelHudScript.instance.SetScoreLabel();
		}
	}
	
	/// <summary>
	/// Bullets count needed for player to shoot ;
	/// </summary>
	public short bullets
	{
		get
		{
			return _bullets;
		}
		set
		{
			_bullets = value;
			
			//set minumum value of zero
			if(_bullets <0)
			{
				_bullets = 0;
			}

			LevelHudScript.instance.SetBulletLabel();
		}
	}

	#endregion
	
	/// <summary>
	/// Gems add GEMSCORE with no popup. The other pickups add their score inside
	/// SetupScoreAnimation. Types not listed give no score but still count in pickupsTaken.
	/// </summary>
	public void PickUp(PickUpTypes pickupType, Vector3 position){
		
		switch (pickupType) {
		
		case PickUpTypes.gem:	
		{	
				//updating gem and score
				gemsCollected++;
				score += GEMSCORE;
				break;
		}	
		case PickUpTypes.apple://apl
		{
			//updating score
			StartCoroutine(SetupScoreAnimation(APPLESCORE, position));
			break;
		}
		case PickUpTypes.pickaxe:	
		{	
			//updating score
			StartCoroutine(SetupScoreAnimation(PICKAXE, position));

			break;
		}	
		case PickUpTypes.cherry:	
		{	
			//updating score
			StartCoroutine(SetupScoreAnimation(CHERRY, position));
			
			break;
		}
		case PickUpTypes.bullets:	
		{	//updating bullets and score

			StartCoroutine(SetupScoreAnimation(GUNSCORE, position));

			// Each bullet pickup adds 6 bullets.
			bullets += BULLETUP;
			break;
		}	
		case PickUpTypes.cookie:	
		{
			StartCoroutine(SetupScoreAnimation(COOKIE, position));
			
			break;
		}
		case PickUpTypes.boxOCrystals:	
		{
			StartCoroutine(SetupScoreAnimation(BOXOCRYSTALS, position));
			
			break;
		}
			default:
	    break;
		}
		
		if(pickupType != PickUpTypes.gem){
			
			pickupsTaken++;
			
		}else{
			
			gemsTaken++;
		}

	}
	
 /// <summary>
 /// Kill enemys of type alien, guard or beast, start the score effect
 /// </summary>
 /// <param name="enemy">
 /// A <see cref="BaseEnemyTypes"/>
 /// </param>
  public void KillEnemyShowScore(BaseEnemyTypes enemyType, Vector3 position)
  {

		// This only scores the kill. enemyKilled is not touched here. Types not listed give no
		// score.
		switch (enemyType)
        {
        case BaseEnemyTypes.Fly:
            StartCoroutine(SetupScoreAnimation(ALIENFLY, position));
			break;
        case BaseEnemyTypes.Warrior:
            StartCoroutine(SetupScoreAnimation(GUARD, position));
			break;
        case BaseEnemyTypes.Worm:
            StartCoroutine(SetupScoreAnimation(ALIENWORM, position));
			break;
        case BaseEnemyTypes.Beast:
            StartCoroutine(SetupScoreAnimation(BEAST, position));
			break;
        case BaseEnemyTypes.Squid:
            StartCoroutine(SetupScoreAnimation(ALIENSQUID, position));
			break;
		default:
		{
			break;
			}
		}
    }


/// <summary>
/// When a captive is freed
/// </summary>
	public void FreeCaptive()
	{
		captivesSaved++;
		workerFreed ++;
		// The captivesSaved setter updates the HUD avatars first, then the exit door plank removal
		// starts.
		StartCoroutine(ExitDoorScript.instance.removePlank());
	}
	List<SlaveScript> captivesList = new List<SlaveScript>();

	public bool allCaptivesSaved {
		get
		{
			// The list is filled in Start from objects tagged Captive. An empty list with 0 saved
			// gives true.
			return (captivesSaved == captivesList.Count);
		}
	}

	#region yield_return values
	WaitForSeconds wait2sec;
	#endregion

	#region score_values
	public Transform score_250;
	public Transform score_375;
	public Transform score_500;
	public Transform score_750;
	#endregion
	
	public void Awake()
	{
		// This overwrites any earlier instance. timeScale resets to 1 because a pause left over
		// from a previous scene would keep it at 0.
		instance = this;
		Time.timeScale = 1;	
		

		//find all captibes in level
		maxCaptivesToSave = GameObject.FindGameObjectsWithTag("Slave").Length;		

		//find all gems in level
		_gemsInlevelCount = GameObject.FindGameObjectsWithTag("Gem").Length;

		// The save key number is one-based, e.g. levelNumber 0 gives levelIndex 1 and the key
		// "Level1".
		levelIndex = (int)levelNumber + 1;
		
		// One cached WaitForSeconds is reused by every score popup.
		wait2sec = new WaitForSeconds(2.0f);	
	}
	// Use this for initialization
	public void Start () {

		_captivesSaved = 0;
		_lives = 3;

		// These come from the saved "Basevalues". With no save both are 0, so bullets is raised to
		// 3 below.
		_score = (int)MainScript.instance.GetGameScoreValues().x;
		_bullets = (short)MainScript.instance.GetGameScoreValues().y;

		//3 is the minimum of bullets available
		if(_bullets < 3)
			_bullets = 3;

		_collectedGemsCount = 0;

		GameObject[] slaveList = GameObject.FindGameObjectsWithTag("Captive");
		
		foreach(GameObject slave in slaveList)
		{
			captives.Add(slave.GetComponent<SlaveScript>());
		}

		// ReadyToShowAd also counts this level when it returns false. On the ad path the level
		// starts from the ad callback and the connection check is skipped.
		if (MainScript.instance.ReadyToShowAd())
			ShowAd();
		else
		{ 
			//steup connection testing courtine
			//start level loading courtine
			StartCoroutine(CheckInternetConnection());
			StartCoroutine(StartLevel());
        }
	}

	/// <summary>
	/// if gems and captives are done this bool will test to true. Su you can leave the level
	/// </summary>
	/// <value>
	/// The allowedto leave.
	/// </value>
	public bool allowedToleaveLevel
	{
		get { return ( ExitDoorScript.instance.readyToLeave && MainScript.instance.player.InReachOfDoor ); }
	}

	public List<SlaveScript> captives
	{
		get
		{
			return captivesList;
		}
	}

	//write all score values to mainScript
	public void EndOfLevelReached()
	{
		// This adds the session counters to the saved totals on every call, whether the level was
		// won or lost.
		levelCompleted = true;

		GameScreenFadeOut();
		
		MainScript.instance.SetTotalGemBulletPickupValues(gemsTaken, bulletsFired, pickupsTaken);
		MainScript.instance.SetTotalEnemyWorkerValues(enemyKilled, workerFreed);

        // The lose panel and the failure event only appear when lives reached 0.
        if (_lives == 0)
        {
			LevelHudScript.instance.ActivateLevelPanellose(true);
			MainScript.instance.SendAnaliticsLevelFailed();

        }

	}

	/// <summary>
	/// The level shows a black screen with level info for 3 s, then a 1.75 s fade, and after 1 more
	/// second the player beams in. These waits use scaled time.
	/// </summary>
	IEnumerator StartLevel()
	{
		//set black screen for animation stuff
		
		LevelHudScript.instance.fullscreenFade.gameObject.SetActive(true);
		
		LevelHudScript.instance.levelInfoScript.gameObject.SetActive(true);
		yield return new WaitForSeconds(3);
		
		ScreenFadeIn();
		
		yield return new WaitForSeconds(1);
		
		StartCoroutine(MainScript.instance.player.beamIn());

		_levelStarted = true;
		GameMusicScript.instance.PlayMusic();

	}
	void ScreenFadeIn()
	{
		LevelHudScript.instance.fullscreenFade.FadeIn(1.75f);
		
		
		LevelHudScript.instance.ShowLevelControlButtons(2.0f);
		
		LevelHudScript.instance.pauseButton.Show(2.0f);
	}

	void ScreenFadeOut()
	{
		LevelHudScript.instance.fullscreenFade.FadeOut(1.75f);
		
		LevelHudScript.instance.HideLevelControlButtons(0);		

	}

	void GameScreenFadeIn()
	{
		LevelHudScript.instance.levelFade.FadeIn(1.75f);
		
		LevelHudScript.instance.ShowLevelControlButtons(0);
		
		LevelHudScript.instance.pauseButton.Show(0);
	}
	
	void GameScreenFadeOut()
	{
		LevelHudScript.instance.levelFade.FadeOut(1.75f);
		
		LevelHudScript.instance.HideLevelControlButtons(0);		
		
	}

	/// <summary>
	/// plays the score effect for collecting pickups, killing enemies
	/// </summary>
	/// <returns>
	/// The score animation.
	/// </returns>
	/// <param name='value'>
	/// Value.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	IEnumerator SetupScoreAnimation(short value, Vector3 position)
	{
		// Score is added at once. The popup only shows it and is removed after 2 s.
		score += value;
		
		Transform _score;

		// The constants convert to short because they fit. Any value other than 250, 375 or 500
		// shows the 750 popup.
		if (value == 250)
		{

			_score = Instantiate(score_250, position + new Vector3(0, 0.1f, 0), Quaternion.identity);
        }
		else if (value == 375)
		{

			_score = Instantiate(score_375, position + new Vector3(0, 0.1f, 0), Quaternion.identity);
        }
		else if (value == 500)
		{

			_score = Instantiate(score_500, position + new Vector3(0, 0.1f, 0), Quaternion.identity);
        }
		else
		{

			_score = Instantiate(score_750, position + new Vector3(0, 0.1f, 0), Quaternion.identity);
		}
		    
		yield return wait2sec;

		Destroy(_score.gameObject);

	}

	void ShowAd()
	{
		// If no ad is ready the level starts at once and the level counter is not reset, so the
		// next level tries again.
		if (Advertisement.IsReady()){
		
			if (MainScript.instance.DEBUGMODE){
				
				Debug.Log(String.Format("levels played, reset video shown"));
				
			}
			
			ShowOptions options = new ShowOptions();
			// The callback resets the counter to 1 whatever the ad result was.
			options.resultCallback = result => { MainScript.instance.SetLevelPlayed(true);				
				
				StartCoroutine(StartLevel());
			};
			// A null placement id shows the default placement.
			Advertisement.Show(null, options);	
		}else{
			StartCoroutine(StartLevel());
		}
	}

	//watch video for extra live revive
	public bool IsRewardVideoAvailable()
	{
		return Advertisement.IsReady("rewardedVideo");

	}

	public void PlayRewardVideo()
	{

		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			LevelHudScript.instance.HideVideoRewardButton();
		}
	}

	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			// Only a finished video revives the player. A skipped or failed one just hides the
			// reward button.
			case ShowResult.Finished:
				
				MainScript.instance.ReWardVideoWatched();

				LevelHudScript.instance.HideLosePanel();
				
				MainScript.instance.player.Revive();

				break;
			case ShowResult.Skipped:
				LevelHudScript.instance.HideVideoRewardButton();
				break;
			case ShowResult.Failed:
				LevelHudScript.instance.HideVideoRewardButton();
				break;
		}

	}

	public IEnumerator CheckInternetConnection()
	{
		if (MainScript.instance.DEBUGMODE)
		{
			Debug.Log(string.Format("checking for a internet connection"));
        }

		// Ads are initialised only after this request succeeds. On error nothing happens.
		WWW www = new WWW("http://google.com");
		yield return www;

		if(www.error == null)
		{	
			Advertisement.Initialize(MainScript.instance.androidGameID);
			if (MainScript.instance.DEBUGMODE)
			{
				Debug.Log(String.Format("yeah we got internet again"));
			}
		}


	}
	}//class
