using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;

public class MainScript : MonoBehaviour {

	public PlayerScript player;
	public static MainScript instance;

	bool music;
	bool sound;

	int levelCountForVideo;
	
	//how many levels completed before video is showns
	const int LEVELSCOMPLETEDBEFOREVIDEOISSHOWN = 4;

	[HideInInspector]
	public bool DEBUGMODE;
	bool levelDataSend;

	
	[HideInInspector]
	public string marketString_android = "market://details?id=com.example.crystalhunt";
	[HideInInspector]
	public string marketString_ios = "market://details?id=YOUR_ID";
	
	[HideInInspector]
	public string androidGameID = "YOUR_ANDROID_GAME_ID";
	[HideInInspector]
	public string iOSGameID = "YOUR_IOS_GAME_ID";

	void Awake()
	{

		// The first instance is kept, and a later copy does not replace it.
		if(instance == null){
			instance = this;
		}

		//start dotween manager
		DOTween.Init(true, true, LogBehaviour.Verbose)
			.SetCapacity(50,10);

		//get music and sound bools
		sound = GetSoundIsAllowed();
		music = GetMusicIsAllowed();

		//get count of levels played 
		levelCountForVideo = GetLevelCountPlayed();

		//for analitics
		levelDataSend = false;

		// This forces debug mode off on every Awake.
		DEBUGMODE = false;

		Application.targetFrameRate = 60;


	}

	//public properties for sound and music
	public bool soundEnabled
	{
		get
		{
			return sound;
		}
		set
		{
			sound = value;
			SetSoundMusic();
		}
	}
	
	public bool musicEnabled
	{
		get
		{
			return music;
		}
		set
		{
			music = value;
			SetSoundMusic();
		}
	}

	public void SaveLevel()
	{
		//basic game values
		SetBaseScoreValues(LevelScript.instance.score,LevelScript.instance.bullets );

		//level score
		SetLevelScore(LevelScript.instance.gemsCollected, LevelScript.instance.lives);

		//send all analitics data
		SendAnaliticsLevelCompleted();
	}

	/// <summary>
	/// The score and bullets setting at begin of the game
	/// </summary>
	/// <param name="gamescore">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="bullets">
	/// A <see cref="System.Int32"/>
	/// </param>
	void SetBaseScoreValues(int gamescore, int bullets)
	{
		// Stored as floats, so the score stays exact only up to 16,777,216.
		PlayerPrefsX.SetVector2("Basevalues", new Vector2(gamescore, bullets));	
	}

	/// <summary>
	/// method for setting totall gem and bullet and pickUp total ofr this game
	/// </summary>
	/// <param name="gems">
	/// A <see cref="System.Int32"/> 
	/// </param>
	/// <param name="bullets">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="pickups">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void SetTotalGemBulletPickupValues(int gems, int bullets, int pickups)
	{
		Vector3 total = PlayerPrefsX.GetVector3("TotalGemBulletPickupCount", Vector3.zero);	
		
		if (instance.DEBUGMODE)
		{
			Debug.Log(gems);
			Debug.Log(total.x);
			
		}
		
		// Totals build up across levels as floats.
		total.x += gems;
		total.y += bullets;
		total.z += pickups;
		PlayerPrefsX.SetVector3("TotalGemBulletPickupCount", total);
		
		if (instance.DEBUGMODE)
		{
			Debug.Log(total.x);
			
		}
		
		
	}
	
	public Vector3 GetTotalGemBulletPickupValues()
	{
		return	PlayerPrefsX.GetVector3("TotalGemBulletPickupCount", Vector3.zero);	
	}
	
	/// <summary>
	/// Sets the total enemy worker values of this game
	/// </summary>
	/// <param name="enemies">
	/// A <see cref="System.Int32"/> enemies killed
	/// </param>
	/// <param name="workers">
	/// A <see cref="System.Int32"/> worker freed
	/// </param>
	public void SetTotalEnemyWorkerValues(int enemies, int workers)
	{
		Vector2 total = PlayerPrefsX.GetVector2("TotalEnemyWorkerValues", Vector2.zero);
		
		if (instance.DEBUGMODE)
		{
			Debug.Log(enemies);
			Debug.Log(total.x);
			
		}
		
		total.x += enemies;
		total.y += workers;
		PlayerPrefsX.SetVector2("TotalEnemyWorkerValues", total);
		
		if (instance.DEBUGMODE)
		{
			Debug.Log(total.x);
			
		}
		
	}
	
	public Vector2 GetTotalEnemyWorkerValues()
	{
		return	PlayerPrefsX.GetVector2("TotalEnemyWorkerValues", Vector2.zero);	
	}

	/// <summary>
	/// The best gem count and best lives are kept separately. For example, saved (5,1) with new
	/// values 3 gems and 2 lives becomes (5,2).
	/// </summary>
	void SetLevelScore(int gemsCollected, int starCount)
	{

		//get highscore and star eearned for the current level
		Vector2 levelscore = GetLevelScore();

		//compare gems collected
		if(levelscore.x < gemsCollected)
		{
			//save gems
			levelscore.x = gemsCollected;
		}

		//compare stars collected
		if(levelscore.y < starCount)
		{
			//save stars
			levelscore.y = starCount;
		}

		//save all this valuse in the playerprefsX, naming is level#
		PlayerPrefsX.SetVector2(string.Format("Level{0}", LevelScript.instance.levelIndex), levelscore);		
	}

	Vector2 GetLevelScore()
	{
		// This key format must match levelMenuIconScript.GetLevelScore.
		return PlayerPrefsX.GetVector2(string.Format("Level{0}", LevelScript.instance.levelIndex), Vector2.zero);
	}

	/// <summary>
	/// returns the bullets ( y ) and the score (x) one player of the saved game,
	/// for the starting level these getters should be used
	/// </summary>
	/// <returns>
	/// The game score values. x is score, y=bullets
	/// </returns>
	public Vector2 GetGameScoreValues()
	{
		return PlayerPrefsX.GetVector2("Basevalues", Vector2.zero);
	}
	
	bool GetMusicIsAllowed()
	{
		// x is sound and y is music. The Vector2.one default leaves both on when nothing is saved.
		return PlayerPrefsX.GetVector2("soundMusic", Vector2.one).y == 1;
	}
	bool GetSoundIsAllowed()
	{
		return PlayerPrefsX.GetVector2("soundMusic", Vector2.one).x == 1;
	}
	
	void SetSoundMusic()
	{
		PlayerPrefsX.SetVector2("soundMusic", new Vector2(sound ? 1 : 0, music ? 1 : 0));
	}

	//is used for the ad;
	public void SetLevelPlayed(bool reset = false)
	{
		if(reset)
		{
			// A reset sets the count to 1, not 0.
			levelCountForVideo = 1;
		}
		else
		{
			levelCountForVideo++;
		}

		PlayerPrefsX.SetLong("levelsPlayed", levelCountForVideo);

	}

	int GetLevelCountPlayed()
	{
		return (int)PlayerPrefsX.GetLong("levelsPlayed");
	}
	#region levelReady methods
	
	public void SetRating(RatingTypes ratingType)
	{
		PlayerPrefsX.SetLong( "ratingChoice", (int)ratingType);
	}
	
	public RatingTypes GetRating(RatingTypes ratingType)
	{
		return (RatingTypes)PlayerPrefsX.GetLong("ratingChoice", (int)RatingTypes.reminder);
	}
	
	public bool ReadyToShowAd(){
		
		if(DEBUGMODE){
			Debug.Log(string.Format("levels played {0}", levelCountForVideo));
		}
		
		// After a reset to 1, each level start below 4 adds one (2, 3, 4), so the ad comes on
		// every fourth start.
		if(levelCountForVideo >= LEVELSCOMPLETEDBEFOREVIDEOISSHOWN)	{
			return true;
		}
		else
		{
			SetLevelPlayed();
			return false;
		}
		
	}
	#endregion
	
	//watch video for the save option
	public void ReWardVideoWatched()
	{
		// This pushes the next ad one level later.
		levelCountForVideo--;
		PlayerPrefsX.SetLong("levelsPlayed", levelCountForVideo);
	}
	//analitics for level
	
	void SendAnaliticsLevelCompleted()
	{
		// At most one level event is sent while this MainScript lives, since this class never
		// clears the flag.
		if(!levelDataSend)
		{
			string type = "levelCompleted";
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("level", LevelScript.instance.levelIndex);
			data.Add("lives", LevelScript.instance.lives);			
			data.Add("bullets", LevelScript.instance.bullets);
			data.Add("score", LevelScript.instance.score);
			data.Add("levelTime", Time.timeSinceLevelLoad);
			
			Analytics.CustomEvent(type, data);
			
			
			levelDataSend = true;
		}
	}
	
	public void SendAnaliticsLevelFailed()
	{
		if(!levelDataSend)		
		{
			string type = "levelFailed";
			Dictionary<string, object> data = new Dictionary<string, object>();
			
			data.Add("level", LevelScript.instance.levelIndex);
			
			Analytics.CustomEvent(type, data);
			
			levelDataSend = true;
			
		}

	}
	
	/// <summary>
	/// This is sent on every call, with no once-only guard.
	/// </summary>
	public void SendAnaliticsPlayerFellThroughLevel()
	{
		string type = "playerThroughLevel";
		Dictionary<string, object> data = new Dictionary<string, object>();
		
		data.Add("accident", 1);
		
		Analytics.CustomEvent(type, data);
		
	}

}//class
