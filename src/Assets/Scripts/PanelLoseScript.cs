/*
 * Wires the lose panel's buttons to LevelHudScript and maps Space to restart and Escape to level
 * select.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLoseScript : MonoBehaviour
{
    public Button levelSelectBtn;
    public Button restartBbtn;
	public Button playMovieBtn;



    bool spacebarPressed;
    bool escapePressed;
    void Start()
    {
        levelSelectBtn.onClick.AddListener(()=>LevelHudScript.instance.SetControlUp(ButtonTypes.backToLevelSelect));
        restartBbtn.onClick.AddListener(()=>LevelHudScript.instance.SetControlUp(ButtonTypes.restartLevel));
		playMovieBtn.onClick.AddListener(()=>LevelHudScript.instance.SetControlUp(ButtonTypes.playMovieForExtraLife));
    }



    void Update()
    {
        // Each flag lets its key fire only once, because the scene load is delayed and later
        // frames would call it again; Space wins if both keys are released in the same frame.
        if (Input.GetKeyUp(KeyCode.Space) && !spacebarPressed)
        {
            spacebarPressed = true;
            LevelHudScript.instance.SetControlUp(ButtonTypes.restartLevel);
        }

        else if (Input.GetKeyUp(KeyCode.Escape) && !escapePressed)
        {
            escapePressed = true;
            LevelHudScript.instance.SetControlUp(ButtonTypes.backToLevelSelect);
        }
    }
}
