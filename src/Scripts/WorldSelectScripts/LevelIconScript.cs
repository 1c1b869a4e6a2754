/*
 * A level-select icon whose playable, stars and levelNumber setters update its sprite, star badge
 * and label immediately. Releasing the pointer on a playable icon starts a half-second fade and
 * then loads the level's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelIconScript : MonoBehaviour, IPointerUpHandler {
    public Sprite open;
    public Sprite closed;
    public Sprite threeStar;
    public Sprite twoStar;
    public Sprite oneStar;

    public Text levelnr;
    public Image starImage;

    bool _playable;
    short _stars;
    int _levelnr;

    bool loadingLevel;

    public void Awake() {
        // Running the setters here makes every icon start locked with its star badge hidden.
        playable = false;
        stars = 0;
    }

    public bool playable {
        get {
            return _playable;
        }
        set {
            _playable = value;
            GetComponent<Image>().sprite = value ? open : closed;
        }
    }

    public short stars {
        get {
            return _stars;
        }
        set {
            _stars = value;
            starImage.enabled = true;

            if (_stars == 3) {
                starImage.sprite = threeStar;
            } else if (_stars == 2) {
                starImage.sprite = twoStar;
            } else if (_stars == 1) {
                starImage.sprite = oneStar;
            } else {
                // Any value outside 1 to 3, such as 0, hides the badge.
                starImage.enabled = false;
            }
        }
    }

    public int levelNumber {
        get {
            return _levelnr;
        }
        set {
            _levelnr = value;
            levelnr.text = _levelnr.ToString();
        }
    }

    public void OnPointerUp(PointerEventData data) {
        if (!loadingLevel && _playable) {
            // Set once, so further taps during the fade do not schedule another load.
            loadingLevel = true;
            LevelSelectScript.instance.fullscreenfade.FadeOut(0.5f);
            // The 0.55-second delay lets the 0.5-second fade finish first.
            Invoke("LoadLevel", 0.55f);
        }
    }

    void LoadLevel() {
        // The scene build index is offset by two, so level 1 loads scene 3.
        SceneManager.LoadScene(_levelnr + 2);
    }
}
