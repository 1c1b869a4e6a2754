using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelWinScript : MonoBehaviour {
    public Text gemCollectedLabel;      // Label die aanduid hoeveel er verzameld is

    public Sprite heart;                // Sprite van het hart voor in resultpanel
    public Sprite star;                 // Sprite van de ster voor in resultpanel
    public Sprite gemGreen;             // Sprite van de groene juwel voor in resultpanel
    public Sprite gemRed;               // Sprite van de rode juwel voor in resultpanel

    public Image[] heartContainer;      // Array met alle images van de heartContainers
    public Image[] starContainer;       // Array met alle images van de starContainers

    public GameObject nextLevelButton;  // Knop die je naar het volgende level zorgt
    public GameObject nextWorldButton;  // Knop die je naar het volgende world zorgt
    public Button levelSelectBtn;       // Knop die je naar het level selectiemenu zorgt
    public Button restartBtn;           // Knop die het huidige level opnieuw begint

    public Text levelCleared;

    bool deactivate;
    bool spacebarPressed;
    bool escapePressed;

    int _gems;
    public bool playing { get; set; }

    void Start() {
        playing = false;

        // Unpadded before counting; the labelText setter pads to two digits.
        gemCollectedLabel.text = $"{0} / {LevelScript.instance.gems}";

        if(LevelScript.instance.isLastLevel) {
            nextLevelButton.SetActive(false);       // Verbergt level knop en zet de world knop actief
            nextWorldButton.SetActive(true);

            nextWorldButton.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => {
                LevelHudScript.instance.SetControlUp(ButtonTypes.winWorldPanel);
            });
        } else {
            nextLevelButton.SetActive(true);       // Zet level knop active en verberg de world knop
            nextLevelButton.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => {
                LevelHudScript.instance.SetControlUp(ButtonTypes.nextLevel);
            });

            nextWorldButton.SetActive(false);
        }

        levelCleared.text = $"Level {LevelScript.instance.levelIndex} cleared!";                // Laat de nummer zien die gewonnen is

        levelSelectBtn.onClick.AddListener(() => {
            LevelHudScript.instance.SetControlUp(ButtonTypes.backToLevelSelect);
        });
        restartBtn.onClick.AddListener(() => {
            LevelHudScript.instance.SetControlUp(ButtonTypes.restartLevel);
        });
    }

    private void Update() {
        // Each key acts only once for the panel's lifetime, even if pressed again.
        if(Input.GetKeyUp(KeyCode.Space) && spacebarPressed == false) {
            spacebarPressed = true;
            LevelHudScript.instance.SetControlUp(LevelScript.instance.isLastLevel ? ButtonTypes.winWorldPanel : ButtonTypes.nextLevel);
        } else if(Input.GetKeyUp(KeyCode.Escape) && escapePressed == false) {
            escapePressed = true;
            LevelHudScript.instance.SetControlUp(ButtonTypes.backToLevelSelect);
        }
    }

        // Start het tonen van de score
    public void Play() {
        // playing is never reset here, so the result sequence runs once.
        if(playing == false) {
            StartCoroutine(ShowResult());
        }
    }
        // Telt het aantal verzamelde juwelen tot het verzamelde aantal juwelen
    public void SetGemLabel(int toValue) {
        SoundManagerScript.instance.PlayGemCount();
        // Count duration grows with the total: up to 5 gems 0.6 s, 6 to 19 gems 1.3 s, 20 or more
        // 2 s.
        DOTween.To(()   => labelText,
                   x    => labelText = x,
                   toValue,
                   toValue < 20 ? toValue <= 5 ? 0.6f : 1.3f : 2f)
               .OnComplete( () => {
                // Stops the looping gem sound when the count reaches its target.
                SoundManagerScript.instance.SetLoop(false);
            }) ;
    }
        // Zet het verzamelde juwelen naar de gemCollectedLabel.text
    int labelText {
        get { return _gems; }
        set {
            _gems = value;
            gemCollectedLabel.text = $"{_gems.ToString("d2")} / {LevelScript.instance.gems}";
        }
    }
        // Verstopt het resultaat panel
    public void HidePanel() {
        deactivate = true;
        gameObject.SetActive(false);
    }
        // Coroutine die ervoor zorgt dat wanneer je het level heb voltooid wordt alle data verzameld en getoont
    IEnumerator ShowResult() {
        playing = true;

        int slavesSaved = LevelScript.instance.captivesSaved;
        int livesLeft = LevelScript.instance.lives;
        int collectedGems = LevelScript.instance.gemsCollected;
        // Voert wanneer de panel aan staat de volgende code uit.
        if(deactivate == false) {
            // Wisselt voor elk overgebleven leven van een gesloten naar een open hart.
            for(int i = 0; i < livesLeft; i++) {
                heartContainer[i].sprite = heart;
            }

            yield return new WaitForSeconds(1.25f);
            // Kijkt naar het aantal levens en zet deze levens achter elkaar op het scherm weergegeven
            for(int i = 0; i < livesLeft; i++) {
                starContainer[i].sprite = star;
                starContainer[i].rectTransform.localScale = Vector3.zero;

                starContainer[i].rectTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(i * 0.2f)
                                    .OnStart( () => {
                                            SoundManagerScript.instance.PlayStarDrop();
                    });

                // Stars already scheduled keep animating; only the remaining ones are skipped.
                if(deactivate == true) {        // Mocht het spel voortijdig afgesloten worden zal deze for-loop stoppen.
                    break;
                }
            }
            // Kijkt naar het aantal verzamelde juwelen, zo ja speelt gewoon af, zo nee komt er heel even pauze.
            if(collectedGems > 0) {
                yield return new WaitForSeconds(1.25f);
                SoundManagerScript.instance.SetLoop(true);      // Juweenl-geluid loopt
                SetGemLabel(collectedGems);                     // Animatie van het optellen van de juwelen
                // Covers the longest count tween of 2 s.
                yield return new WaitForSeconds(2f);            // Wachttijd voordat het week verder gaat
            } else {
                yield return new WaitForSeconds(0.75f);        // Kleine kortere wachttijd
            }

            // Only a full collection wins; a level with 0 gems counts as won.
            bool win = (collectedGems == LevelScript.instance.gems);                // Factor om te kijken of dat je gewonnen hebt of niet

            // Slot 3 is used for the gem result.
            starContainer[3].sprite = win ? gemGreen : gemRed;                      // Laat aan de hand van de factor "Win" verschillende juwelen zien
            starContainer[3].rectTransform.localScale = Vector3.zero;

            starContainer[3].rectTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            // Waits for the 0.5 s pop-in before the particles play.
            yield return new WaitForSeconds(0.5f);

            starContainer[3].transform.GetChild(0).GetComponent<ParticleSystem>().Play();       // Speelt een emit die kleine sterretjes geeft rondom 
                                                                                                // de juwelen.
            if(win) {
                SoundManagerScript.instance.PlayGemStarDropGreen();
            } else {
                SoundManagerScript.instance.PlayGemStarDropRed();
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
