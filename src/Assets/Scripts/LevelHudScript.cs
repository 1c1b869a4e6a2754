/*
 * Runs the in-level HUD as one static instance: it shows lives as heart sprites, the score and a
 * captives/gems/bullets label, and toggles the win, lose and pause panels. Button scripts route
 * presses through SetControlUp and SetControlDown, which pass movement on to the player and handle
 * the other button types here. A coroutine polls the level and player every 0.2 seconds to show or
 * hide the escape and terminal buttons. Scene changes go through a half-second fade followed by a
 * delayed Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System;

public class LevelHudScript : MonoBehaviour
{
    public bool panelIsShowing { get; set; }

    PlayerScript player;
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static LevelHudScript instance;

    LevelScript level;
    public int lvl_index { get; set; }

    public Image[] hearts;

    public Image[] captives;

    public Sprite hart_filled;
    public Sprite hart_empty;

    public Text scoreLabel;
    public Text infoLabel;

    public Button restartBtn;

    public Image levelPanel_win;
    public Image levelPanel_lose;
    public Image levelPanel_pause;

    public Image noSound;
    public Image noMusic;
	public MoveButtonScript escapeLevelButton;
	public MoveButtonScript terminalButton;
	public MoveButtonScript pauseButton;
	public Transform videoRewardButton;
	public Text panelLabelPause;
    public Text panelLabelLose;

	public MoveButtonScript buttonControlPanel;
	public FadeInOutScript fullscreenFade;
	public FadeInOutScript levelFade;

	public PanelWinScript winPanelScript;
	public PanelEndScript endPanelScript;
	public LevelInfoScript levelInfoScript;

	WaitForSeconds waitFor02;

	void Awake()
	{
        if (instance == null) { instance = this; }
	}

    void Start()
    {
        player = MainScript.instance.player;
        level = LevelScript.instance;
        // Each player hit empties one heart through ReduceLives.
        player.GetHit += new PlayerScript.EventHandler(ReduceLives);
        levelPanel_win.gameObject.SetActive(false);
        this.waitFor02= new WaitForSeconds(0.2f);
		
		
		levelPanel_win.gameObject.SetActive(false);
        levelPanel_lose.gameObject.SetActive(false);
        levelPanel_pause.gameObject.SetActive(false);
        endPanelScript.gameObject.SetActive(false);

        SetInfolabel();
        SetScoreLabel();
        ResetSound();
		StartCoroutine(CheckForButton());
        panelLabelPause.text = String.Format("Level {0} paused", LevelScript.instance.levelIndex);
        panelLabelLose.text = String.Format("Level {0} failed", LevelScript.instance.levelIndex);
    }

    /// <summary>
    /// Starts polling after 5 seconds and stops once the player has left the level, then hides the
    /// pause and escape buttons.
    /// </summary>
    IEnumerator CheckForButton()
    {
		yield return new WaitForSeconds(5f);
		while (!MainScript.instance.player.hasLeftLevel)
		{	
			if (level.allowedToleaveLevel)
			{	
				escapeLevelButton.Show(0);
			}
			else
			{
				escapeLevelButton.Hide(0);
			}
	
			// Caches the nearby terminal, or null, so a later terminal press switches on the same
			// one that made the button appear.
			terminalScript = player.CloseToTerminal();
			if (terminalScript != null)
			{	
				terminalButton.Show(0);
			}
			else
			{
				terminalButton.Hide(0);
			}
			yield return waitFor02;
		}

		pauseButton.Hide(0);
		escapeLevelButton.Hide(0);
	}

    /// <summary>
    /// Decrements first, then empties the heart at the new count: with 3 lives, lives becomes 2 and
    /// hearts[2] goes empty, so lives must be at least 1 here.
    /// </summary>
    void ReduceLives()
    {
        level.lives--;
        hearts[level.lives].sprite = hart_empty;
    }

    /// <summary>
    /// Fills hearts[lives] before incrementing: with 2 lives, hearts[2] is filled and lives becomes
    /// 3, so lives must be below hearts.Length.
    /// </summary>
    public void IncreaseLives()
    {
        hearts[level.lives].sprite = hart_filled;
        level.lives++;
    }

    public void SetBulletLabel()
    {
        SetInfolabel();
    }

    public void SetGemLabel()
    {
       SetInfolabel();
    }

    public void SetInfolabel()
    {
        // Three lines: saved/max captives, collected/total gems, then bullets, with gems collected
        // and bullets padded to two digits; 2 of 5 captives, 7 of 20 gems and 3 bullets read 2/5,
        // 07/20, 03.
        infoLabel.text = String.Format("{0}/{1}{2}{3}/{4}{5}{6}",level.captivesSaved,level.maxCaptivesToSave, System.Environment.NewLine, level.gemsCollected.ToString("D2"), level.gems, System.Environment.NewLine,level.bullets.ToString("D2"));
    }

    public void SetScoreLabel()
    {
      scoreLabel.text = String.Format("{0}", level.score);
    }

    public void UpdateCaptiveAvatars(int value)
    {
        SetInfolabel();

    }

    public void SetSavedLabel()
    {
        SetInfolabel();
    }

	public bool panelIsOpen
	{
		get
		{
			return levelPanel_win.gameObject.activeSelf || levelPanel_lose.gameObject.activeSelf || levelPanel_pause.gameObject.activeSelf;
		}
	}

    public void ActivateLevelPanelWin(bool value)
    {
       levelPanel_win.gameObject.SetActive(value);
    }

    public void ActivateLevelPanellose(bool value)
    {
        // The reward video button is hidden when no video is available, and this method never
        // shows it again.
        if (value && !LevelScript.instance.IsRewardVideoAvailable())
        {
			HideVideoRewardButton();
        }
		 levelPanel_lose.gameObject.SetActive(value);

    }

    public void ActivatePausePanel(bool value)
    {
        // The level's pause flag is set with the panel, so SetControlUp can ignore repeated pause
        // or unpause presses.
        level.gamePaused = value;
		levelPanel_pause.gameObject.SetActive(value);
      
    }

    public void SetControlUp(ButtonTypes buttonType)
	{
		// Movement and shooting go to the player; the branches below handle the HUD actions.
		if (buttonType == ButtonTypes.left ||buttonType == ButtonTypes.right || buttonType == ButtonTypes.jump || buttonType == ButtonTypes.shoot)
		{
		player.SetControlUp(buttonType);
		}

        else if (buttonType == ButtonTypes.throughDoor)
        {
            BeamUpAndCompleteLevel();
        }

        else if (buttonType == ButtonTypes.terminal)
        {
            if (terminalScript != null)
            {
                terminalScript.SwitchOn();
            }
            terminalButton.Hide(0);
        }

        else if (buttonType == ButtonTypes.pauseGame && !level.gamePaused)
        {

            instance.ActivatePausePanel(true);
        }

		else if (buttonType == ButtonTypes.restartLevel)
		{
			fullscreenFade.FadeOut(.5f);
			// Invoke runs on scaled time, so timeScale is reset to 1 to let the delayed load fire
			// after a pause; 0.55 seconds lets the 0.5 second fade finish first.
			Time.timeScale = 1;
			Invoke("RestartLevel", 0.55f);
		}
		else if (buttonType == ButtonTypes.nextLevel)
		{
			fullscreenFade.FadeOut(.5f);
			Time.timeScale = 1;
			Invoke("NextLevel", 0.55f);
		}

        else if (buttonType == ButtonTypes.winWorldPanel)
        {
            // Swaps the win panel for the end panel, which fills in the run totals.
            winPanelScript.HidePanel();
            endPanelScript.OpenPanel();
        }

        else if (buttonType == ButtonTypes.unpauseGame && level.gamePaused)
        {
            level.gamePaused = false;
            instance.ActivatePausePanel(false);
        }

        else if (buttonType == ButtonTypes.backToLevelSelect)
        {
			fullscreenFade.FadeOut(.5f);
			Time.timeScale = 1;
			Invoke("LoadLevelSelect", 0.55f);
		}

        else if (buttonType == ButtonTypes.rateInGameAtEnd)
        {
            MainScript.instance.SetRating(RatingTypes.rate);
            Application.OpenURL(MainScript.instance.marketString_android);
        }
        else if (buttonType == ButtonTypes.noSound)
        {
            MainScript.instance.soundEnabled = !MainScript.instance.soundEnabled;
            ResetSound();
        }

        else if (buttonType == ButtonTypes.noMusic)
        {
            MainScript.instance.musicEnabled = !MainScript.instance.musicEnabled;
            // Turning music off stops it at once; turning it back on only updates the icons.
            if (!MainScript.instance.musicEnabled) { GameMusicScript.instance.StopMusic(); }
            ResetSound();
        }

        else if (buttonType == ButtonTypes.playMovieForExtraLife)
        {
            HideVideoRewardButton();
            LevelScript.instance.PlayRewardVideo();
        }
    }

    TerminalScript terminalScript;

    void ResetSound()
    {
        noSound.enabled = !MainScript.instance.soundEnabled;
        noMusic.enabled = !MainScript.instance.musicEnabled;
    }

    public void BeamUpAndCompleteLevel()
    {
        MainScript.instance.player.beamUp();
        MainScript.instance.SaveLevel();
		escapeLevelButton.Hide(0);
		// The win panel opens 2 seconds after the beam-up starts and after the level is saved.
		Invoke("OpenWinPanel", 2);
    }

	void OpenWinPanel()
	{
		LevelScript.instance.EndOfLevelReached();
		ActivateLevelPanelWin(true);
		winPanelScript.Play();
	}

    void LoadLevelSelect()
    {
        // Levels below 19 return to build scene 2; all others go to build scene 3.
        if (LevelScript.instance.levelIndex < 19)
        {
            SceneManager.LoadScene(2);
        }
        else
        {
            SceneManager.LoadScene(3);
        }
    }

	void NextLevel()
	{
	
		// Relies on the next level being the next scene in build order.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
	}

	void RestartLevel()
	{
		
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

    public void SetControlDown(ButtonTypes buttonType)
	{
		if (buttonType == ButtonTypes.left ||buttonType == ButtonTypes.right || buttonType == ButtonTypes.jump || buttonType == ButtonTypes.shoot)
		{
			player.SetControlDown(buttonType);
		}
	}

    public void ShowLevelControlButtons(float delay)
    {
        pauseButton.Show(delay);
		buttonControlPanel.Show(delay);
    }

    public void HideLevelControlButtons(float delay)
    {
        pauseButton.Hide(delay);
        buttonControlPanel.Hide(delay);
    }

	public void HideVideoRewardButton()
	{
		videoRewardButton.gameObject.SetActive(false);
	}

    public void HideLosePanel()
    {
		ActivateLevelPanellose(false);
        // Closing the lose panel clears the level overlay over 1.45 seconds and brings the
        // controls back after 2 seconds.
        levelFade.FadeIn(1.45f);
		ShowLevelControlButtons(2);
    }
}
