/*
 * Slides this panel vertically between a hidden y of -75 and a visible y of 66 over 0.35 seconds
 * with DOTween, with an optional start delay, independent of Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;

public class LevelGuiBtnPanelScript : MonoBehaviour
{
    private const float time = 0.35f;
    float playablePosition;
    float hiddenPosition;
    float currentPosition;
    RectTransform myTransform;

    void Awake()
    {
        playablePosition = 66;
        hiddenPosition = -75f;
        myTransform = GetComponent<RectTransform>();
        // Starts hidden so the first Show slides it in from below.
        myTransform.anchoredPosition = new Vector3(0f, hiddenPosition, 0);
    }

    public void Show(float delay)
    {
        // Each call first snaps to the start position, so a Show during a running Hide jumps back
        // down rather than reversing from where it is.
        panelPosition = hiddenPosition;
        DOTween.To(() => panelPosition, x => panelPosition = x, playablePosition, time).SetUpdate(true).SetDelay(delay);
    }

    public void Hide(float delay)
    {
        panelPosition = playablePosition;
        DOTween.To(() => panelPosition, x => panelPosition = x, hiddenPosition, time).SetUpdate(true).SetDelay(delay);
    }

    float panelPosition
    {
        get { return currentPosition; }
        set
        {
            currentPosition = value;
            myTransform.anchoredPosition = new Vector3(0f, currentPosition, 0);
        }
    }
}
