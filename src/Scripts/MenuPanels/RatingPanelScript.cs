/*
 * Opening shows the panel and starts a 0.75-second fade; closing only deactivates it.
 */
using UnityEngine;

public class RatingPanelScript : MonoBehaviour {
    public FadeInOutScript screenfader;
    
    void Start () {
		
	}

    public void OpenPanel () {
        gameObject.SetActive(true);
        screenfader.FadeOut(.75f);
    }
	
    public void ClosePanel() {
        gameObject.SetActive(false);
    }
}
