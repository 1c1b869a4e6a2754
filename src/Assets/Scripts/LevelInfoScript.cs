/*
 * Fills the level intro panel from LevelScript with a two-digit level number, the captives, gems
 * and guns to find, and a hint picked by level index. After 1 second it fires the hideLevelInfo
 * animator trigger. It deactivates the panel 4 seconds later, which leaves the animation time to
 * play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelInfoScript : MonoBehaviour
{
    Animator panelAnimation;
    int levelInfoHash = Animator.StringToHash("hideLevelInfo"); // get hash of the trigger so we don't have to pass a string

    public Text levelLabel;
    public Text levelInfoLabel;
    public Text levelInstructionLabel;


    void Awake()
    {
        panelAnimation = GetComponent<Animator>();
    }

    void Start()
    {
        // Level 3 shows as Level 03.
        levelLabel.text = string.Format("Level {0}",LevelScript.instance.levelIndex.ToString("D2"));
        // Three lines of counts, each after an x, with only the captive count zero-padded: 5
        // captives, 12 gems and 1 gun give x 05, x12, x1.
        levelInfoLabel.text = string.Format("x {0}{1}x{2}{3}x{4}",LevelScript.instance.maxCaptivesToSave.ToString("d2"),System.Environment.NewLine,LevelScript.instance.gems,System.Environment.NewLine,LevelScript.instance.gunsToFind);
        SetLeveInstruction(LevelScript.instance.levelIndex);
        // The coroutine runs on this object, so deactivating the panel earlier stops it.
        StartCoroutine(HidelevelInfoPanel());
    }

    public IEnumerator HidelevelInfoPanel()
    {
        yield return new WaitForSeconds(1f);
        panelAnimation.SetTrigger(levelInfoHash);
        yield return new WaitForSeconds(4f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each level from 1 to 22 has a fixed hint, and some hints repeat in later levels; any other
    /// index leaves the label's existing text unchanged.
    /// </summary>
    void SetLeveInstruction(int index)
    {
        switch (index)
        {
            case 1:levelInstructionLabel.text = "Free all workers to open the portal to the next level."; break; 

			case 2:levelInstructionLabel.text = "Collect bonus items for more points."; break; 
			case 3:levelInstructionLabel.text = "Blue toadstools help you jump much higher. "; break; 
			case 4:levelInstructionLabel.text = "To jump higher, you can perform a double-jump."; break; 
			case 5:levelInstructionLabel.text = "Use terminals to activate platforms."; break; 
			case 6:levelInstructionLabel.text = "Some enemies remain dangerous even after their death."; break; 
			case 7:levelInstructionLabel.text = "Watch out for mine-carts. They cannot be destroyed."; break; 
			case 8:levelInstructionLabel.text = "Walking through poisonous gas will hurt you"; break; 
			case 9:levelInstructionLabel.text = "To get a perfect score be sure to collect all gems"; break; 
			case 10:levelInstructionLabel.text = "If you enjoy Crystal Hunt, please take the time to rate it."; break; 
			case 11:levelInstructionLabel.text = "Green toadstools are toxic and will hurt you."; break; 
			case 12:levelInstructionLabel.text = "Some enemies may come after you if you shoot at them."; break; 
			case 13:levelInstructionLabel.text = "Watch out for plants shooting spores at you."; break; 
			case 14:levelInstructionLabel.text = "Watch your step around toxic vents."; break; 
			case 15:levelInstructionLabel.text = "If you enjoy Crystal Hunt, please take the time to rate it."; break; 
			case 16:levelInstructionLabel.text = "Mind your step around a wiggling tail"; break; 
			case 17:levelInstructionLabel.text = "Purple glowing plants are harmless (Unless you stare at them for too long)"; break; 
			case 18:levelInstructionLabel.text = "What would you like to see added to Crystal Hunt? Let us know."; break; 
			case 19:levelInstructionLabel.text = "If you are new to this game be sure to play the first levels, too!"; break; 
			case 20:levelInstructionLabel.text = "To get a perfect score be sure to collect all gems"; break; 
			case 21:levelInstructionLabel.text = "Watch out for mine-carts. They cannot be destroyed."; break; 
			case 22:levelInstructionLabel.text = "Use terminals to activate platforms."; break; 

            default:break;
        
        
        
        }
    }
}
