/*
 * Scrolls a credits content rect upward at 15 units per second while the panel is active;
 * OpenPanel shows the panel, resets the scroll and starts a 0.75 second fade on the given fader.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsPanelScript : MonoBehaviour
{
    public RectTransform contentViewer;
    public FadeInOutScript screenfader;

    void Start()
    {
		contentViewer.anchoredPosition = new Vector2(0,80);
    }

    void Update()
    {
        contentViewer.anchoredPosition+= Vector2.up * 15 * Time.deltaTime;
        // Past 575 the scroll wraps to 0, not to the 80 used by Start and OpenPanel.
        if (contentViewer.anchoredPosition.y > 575)
        {
			contentViewer.anchoredPosition = Vector2.zero;
        }
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        contentViewer.anchoredPosition = new Vector2(0, 80);
        screenfader.FadeOut(0.75f);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

}
