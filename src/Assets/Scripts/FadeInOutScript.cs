/*
 * Drives the alpha of a black Image overlay with DOTween: FadeOut tweens it from minAlphaValue up
 * to maxAlphaValue, and FadeIn tweens it from maxAlphaValue down to minAlphaValue and then
 * deactivates the object. The tweens ignore Time.timeScale, so fades still run while the game is
 * paused.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FadeInOutScript : MonoBehaviour
{
    private const float fadeSpeed = 1f;
    /// <summary>
    /// Alpha is on the 0–255 byte scale of Color32, not 0–1.
    /// </summary>
    public float maxAlphaValue = 255f;
    public float minAlphaValue = 0f;
    public bool activeOnStartup = true;
    private float alpha;

    private Color32 myColor;
    private Image panel;

	void Awake()
	{
		panel = GetComponent<Image>();
	}

    public void SetActive()
    {
        gameObject.SetActive(true);
    }
    // start the fade-in process
    public void FadeIn(float fadeSpeed)
    {
        gameObject.SetActive(activeOnStartup);
        panelColor = maxAlphaValue;
        DOTween.To(() => panelColor, x => panelColor = x, minAlphaValue, fadeSpeed).SetUpdate(true).OnComplete(() => { gameObject.SetActive(false); });
    }

    public void FadeOut(float fadeSpeed)
    {
        gameObject.SetActive(activeOnStartup);
        panelColor = minAlphaValue;
        DOTween.To(() => panelColor, x => panelColor = x, maxAlphaValue, fadeSpeed).SetUpdate(true);
    }

    float panelColor
    {
        get { return alpha; }
        set
        {
            alpha = value;
            // Every tween step comes through this setter, which rebuilds the black colour with the
            // alpha truncated to a byte.
            panel.color = new Color32(0, 0, 0, (byte)alpha);
        }
    }

}
