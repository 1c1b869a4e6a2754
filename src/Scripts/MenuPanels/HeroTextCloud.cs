/*
 * Shows a cloud with one sprite per captive still to be freed. Start gathers the child
 * SpriteRenderers in order, hides the ones beyond the level's captive count, and then deactivates
 * the cloud. IsVisible later shows or hides it on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroTextCloud : MonoBehaviour {
    private List<SpriteRenderer> captives = new List<SpriteRenderer>();

    private bool isVisible;

    void Start () {
        for(int i = 0; i < transform.childCount; i++) {
            captives.Add(transform.GetChild(i).GetComponent<SpriteRenderer>());
        }

        // Only indices 2 and 1 are checked, so the first sprite is never hidden here. With a
        // maximum of 1, both other sprites are hidden.
        for(int i = 2; i > 0; i--) {
            if(i + 1 > LevelScript.instance.maxCaptivesToSave) {
                captives[i].enabled = false;
            }
        }

        gameObject.SetActive(false);
    }

	public void IsVisible(bool value) {
        // Does nothing if the state is unchanged or if every captive is already freed.
        if(value != isVisible && LevelScript.instance.maxCaptivesToSave != LevelScript.instance.workerFreed) {
            if(value == true) {
                // Set mensen en stenen transparant
                for(int i = 0; i < LevelScript.instance.maxCaptivesToSave; i++) {
                    captives[i].enabled = false;
                }

                // Hoeveelheid mensen/stenen erbij
                for(int i = 0; i < LevelScript.instance.maxCaptivesToSave - LevelScript.instance.workerFreed; i++) {
                    captives[i].enabled = true;
                }
            }

            gameObject.SetActive(value);

            isVisible = value;
        }
    }	
}
