/*
 * Plays a short intro sequence: it activates the fade overlay, fades in after 0.5 s over 1 s,
 * holds, fades out over 0.5 s and then loads scene 1, about 3.1 s after starting.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class QualenorScript : MonoBehaviour {
	
	public FadeInOutScript fullscreenfade;



    // Use this for initialization


    void Start ()
    {
        fullscreenfade.SetActive();
        StartCoroutine(Startup());
    }
	
	
    IEnumerator Startup()
    {
        yield return new WaitForSeconds(0.5f);
        fullscreenfade.FadeIn(1f);
        yield return new WaitForSeconds(2f);
        fullscreenfade.FadeOut(0.5f);

        // Waits 0.6 s, just past the 0.5 s fade started above, before loading the next scene.
        yield return new WaitForSeconds(0.6f);
        SceneManager.LoadScene(1);
    }
}
