using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelPauseScript : MonoBehaviour {
    public static PanelPauseScript instance;

    public Button levelSelectBtn;       // Zet de eerder vastgestelde Buttons in deze variabelen
    public Button restartBbtn;
    public Button continuePlayBtn;
    public Button soundBtn;
    public Button musicBtn;

    public bool isActive { get; set; }

    bool spacebarPressed;
    bool escapePressed;

    // Functie waarmee de Panel/Buttons geïnitialiseerd worden
    void Awake () {
        // The first instance wins; later ones still wire their buttons but are not reachable
        // through instance.
        if (instance == null) {
            instance = this;
        }

        // Every button only forwards a ButtonTypes to LevelHudScript, which performs the action.
        levelSelectBtn.onClick.AddListener(() => {
            LevelHudScript.instance.SetControlUp(ButtonTypes.backToLevelSelect);
        });                 // Deze Buttons worden gekoppeld aan hun bijhorende actie die afgeroepen wordt 
        restartBbtn.onClick.AddListener(() => {
            LevelHudScript.instance.SetControlUp(ButtonTypes.restartLevel);
        });                 // wanneer er op geklikt wordt.
        continuePlayBtn.onClick.AddListener(() => {
            LevelHudScript.instance.SetControlUp(ButtonTypes.unpauseGame);
        });
        soundBtn.onClick.AddListener(() => {
            LevelHudScript.instance.SetControlUp(ButtonTypes.noSound);
        });
        musicBtn.onClick.AddListener(() => {
            LevelHudScript.instance.SetControlUp(ButtonTypes.noMusic);
        });

        // isActive tracks visibility only through Show and Hide, not through other SetActive
        // calls.
        isActive = false;
    }

    // Functie waarmee de panel op het scherm gezien kan worden
    public void Show() {
        isActive = true;
        gameObject.SetActive(isActive);
    }

    // Functie waarmee de panel achter het scherm verstopt wordt
    public void Hide() {
        isActive = false;
        gameObject.SetActive(isActive);
    }
}
