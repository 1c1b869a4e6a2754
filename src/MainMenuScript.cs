/*
 * Runs the main menu. Awake registers the singleton, makes sure a menu music object exists, loads
 * the saved sound and music flags into the icons and writes the version label. Start hides the
 * credits and rating panels and routes the portal and back buttons into SetControlUp. SetControlUp
 * is the one dispatcher for every menu button: it fades and loads scenes, flips the audio flags,
 * clears progress and records the rating choice. SetSoundMusic writes both audio flags into one
 * PlayerPrefsX Vector2 and mirrors them on the muted icons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Stored as a long under "ratingChoice"; GetRating returns reminder when nothing has been stored
/// yet.
/// </summary>
public enum RatingTypes
{
    norating = 0,
    reminder,
    rate
}

public enum MainMenuButtonTypes
{
    none = 0,
    start,
    delete_data,
    quit ,
    sound,
    music,
    showCredits,
    closeCredits,
    Rate_yes,
    Rate_maybe,
    Rate_no,
    showRating,
    menuPortal,
    backtomain
}

public class MainMenuScript : MonoBehaviour
{

	public FadeInOutScript fullscreenFade;

	/// <summary>
	/// The first MainMenuScript to run Awake keeps this slot; later ones do not replace it.
	/// </summary>
	public static MainMenuScript instance;
    public Transform soundBtn;
    public Transform musicBtn;

    public    CreditsPanelScript creditsPanelScript;
    public RatingPanelScript ratingPanelScript;

    /// <summary>
    /// First child images of the sound and music buttons, shown while that channel is off.
    /// </summary>
    Image noSound;
    Image noMusic;

	/// <summary>
	/// In-memory copies of the saved flags; a change is only saved when SetSoundMusic runs
	/// afterwards.
	/// </summary>
	bool music;
	bool sound;
    public  string gameversionnumber = "1.1.1";
    [HideInInspector]  public string marketString_android = "market://details?id=nl.qualenor.crystalhunt";
    [HideInInspector]  public string marketString_ios = "market://details?id=YOUR_ID";
	public GameObject menuMusic_template;

	MenuMusicScript menuMusicScript;
	/// <summary>
	/// DeleteAllGameData resets the keys Level1 through Level30, so this must match the number of
	/// levels that store progress.
	/// </summary>
	const int MAXLEVELS = 30;

	public  Text versionLabel;

	public  Button portalBtn;
	public  Button backToMainBtn;

	// Use this for initialization
	void Awake () {

		if (instance == null) {
			instance = this;
		}

		// Reuses a music object named "menuMusic" if one is already in the scene; otherwise a new
		// one is spawned from the template.
		GameObject menuMusic = GameObject.Find ("menuMusic");

		if(menuMusic == null){
			menuMusic = Instantiate(menuMusic_template);
		}

		menuMusicScript = menuMusic.GetComponent<MenuMusicScript>();


        // Only soundBtn is checked; musicBtn is expected to be assigned whenever soundBtn is.
        if (soundBtn != null)
        {
            noSound = soundBtn.GetChild(0).GetComponent<Image>();
            noMusic = musicBtn.GetChild(0).GetComponent<Image>();
        }

		// Runs after the icon images are fetched, so the icons can show the saved state straight
		// away.
		ResetSound();

		SetLabel();

	}
	
	void Start ()
    {

		if(creditsPanelScript !=  null){
			creditsPanelScript.gameObject.SetActive(false);
		}
		
        if (ratingPanelScript != null)
        {
            ratingPanelScript.gameObject.SetActive(false);
        }
		
		if(portalBtn != null){
			portalBtn.onClick.AddListener(() => SetControlUp(MainMenuButtonTypes.menuPortal));
		}
		
		if(backToMainBtn != null){
			backToMainBtn.onClick.AddListener(() => SetControlUp(MainMenuButtonTypes.backtomain));
		}


	}


	void SetLabel () {
		if (versionLabel != null) {
			versionLabel.text = string.Format ("v.{0}", gameversionnumber);
		}
	}


	public bool soundEnabled
	{
		get { return sound; }
		// Setting either property saves both flags at once and updates both icons.
		set
		{
			sound = value;
			SetSoundMusic();
		}
	}

	public bool musicEnabled
	{
		get { return music; }
		set
		{
			music = value;
			SetSoundMusic();
		}
	}

	void ResetSound()
	{

		// Both reads fall back to (1,1), so on a first run sound and music start on.
		music = GetMusicIsAllowed();
		sound = GetSoundIsAllowed();

		if (noSound != null && noMusic != null)
		{
			noSound.enabled = !sound;
			noMusic.enabled = !music;
		}
	}

	public void SetControlUp(MainMenuButtonTypes buttonType)
	{
		if (buttonType == MainMenuButtonTypes.menuPortal) {

			fullscreenFade.FadeOut (0.5f);
			// Toggles between two scenes: from build index 2 it loads 3, and from any other scene
			// it loads 2.
			StartCoroutine (StartLevelSelect(SceneManager.GetActiveScene().buildIndex == 2 ? 3 : 2));

		} else if (buttonType == MainMenuButtonTypes.start) {

			fullscreenFade.FadeOut (0.5f);
			// StartLevelSelect waits 1 s before loading, longer than the 0.5 s fade that was just
			// started.
			StartCoroutine (StartLevelSelect (2));

		}else if(buttonType == MainMenuButtonTypes.delete_data)
        {
            

            DeleteAllGameData();
        }
		else if (buttonType == MainMenuButtonTypes.music) {

			// Playback goes through the static MenuMusicScript.instance rather than the cached
			// menuMusicScript field.
			music = !music;

			if(music){	
				MenuMusicScript.instance.PlayMusic();
			}else
			{
				MenuMusicScript.instance.StopMusic();
			}

			SetSoundMusic();
		}
		else if (buttonType == MainMenuButtonTypes.sound) {
			// Sound only flips the flag and saves it; nothing is played or stopped here.
			sound = !sound;

			SetSoundMusic();
		}
		else if (buttonType == MainMenuButtonTypes.backtomain) {
			fullscreenFade.FadeOut(0.5f);
			// Invoke looks the method up by name at runtime, so renaming BackToMain means this
			// call will no longer reach it.
			Invoke("BackToMain",1f);

		}
        else if (buttonType == MainMenuButtonTypes.quit)
        {
            fullscreenFade.FadeOut(0.5f);
            // Quit is called right after starting the fade, without waiting for it.
            Application.Quit();
        }
        else if (buttonType == MainMenuButtonTypes.closeCredits)
        {
            creditsPanelScript.ClosePanel();

        }
        else if (buttonType == MainMenuButtonTypes.showCredits)
        {
            creditsPanelScript.OpenPanel();

        }
        else if (buttonType == MainMenuButtonTypes.showRating)
        {
            ratingPanelScript.OpenPanel();

        }
        else if (buttonType == MainMenuButtonTypes.Rate_yes)
        {
            // Storing rate before opening the store page records the choice even if the app loses
            // focus once the page opens.
            SetRating(RatingTypes.rate);

            // set rating choice so the player won't see the rating panel again.
            
            Application.OpenURL(marketString_android);

            ratingPanelScript.ClosePanel();
        }
        else if (buttonType == MainMenuButtonTypes.Rate_maybe)
        {
            // reminder is also what GetRating returns when nothing has been stored.
            SetRating(RatingTypes.reminder);
            ratingPanelScript.ClosePanel();

        }
        else if (buttonType == MainMenuButtonTypes.Rate_no)
        {
            SetRating(RatingTypes.norating);
            ratingPanelScript.ClosePanel();
        }
    }

    public void SetControlDown(MainMenuButtonTypes buttonType)
	{
        
    }

	void BackToMain(){
		SceneManager.LoadScene (1);
	}

	IEnumerator StartLevelSelect(int WorldIndex)
	{


		// The 1 s delay lets the 0.5 s fade started by the caller finish before the scene changes.
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene (WorldIndex);


	}

    public void DeleteAllGameData()
    {

		// Turns both audio flags back on and saves them, then overwrites progress with
		// Vector2.zero rather than deleting the keys.
		sound = true;
		music = true;
		SetSoundMusic ();

		PlayerPrefsX.SetVector2("Basevalues", Vector2.zero);

		// Writes Level1 through Level30 inclusive.
		for(int i = 1; i <= MAXLEVELS; i++)
		{
			PlayerPrefsX.SetVector2 (string.Format ("Level{0}", i), Vector2.zero);
		}
    }


    // music and sound settings are stored in the same vector2.
    bool GetMusicIsAllowed()
    {
		// The "soundMusic" Vector2 holds sound in x and music in y, with 1 meaning on; the exact
		// == 1 test holds because SetSoundMusic only ever writes 1f or 0f.
		return PlayerPrefsX.GetVector2("soundMusic", new Vector2 (1, 1)).y == 1;
    }

    bool GetSoundIsAllowed()
    {
		return PlayerPrefsX.GetVector2("soundMusic", new Vector2 (1, 1)).x == 1;
    }

    void SetSoundMusic()
    {
        
		// For example, sound on and music off is saved as (1, 0).
		PlayerPrefsX.SetVector2("soundMusic",new Vector2( sound ? 1f:0f, music ? 1f:0f));

        noSound.enabled = !sound;
        noMusic.enabled = !music;
    }

    public void SetRating(RatingTypes ratingType)
    {

        PlayerPrefsX.SetLong("ratingChoice", (long)ratingType);
    }

    public RatingTypes GetRating()
    {
        // The default of reminder only applies until SetRating has stored a choice.
        return (RatingTypes)PlayerPrefsX.GetLong("ratingChoice",(long)RatingTypes.reminder);
    }

    void CheckValidDate()
    {
        System.DateTime dt = System.DateTime.Now;
        int m = dt.Date.Month;
        int y = dt.Date.Year;

        if (m > 4 || y != 2016)
        {
            Destroy(GameObject.Find("startButton_hitbox"));
            return;
        }
    }
}
