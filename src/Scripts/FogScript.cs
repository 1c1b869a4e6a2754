/*
 * Tints a fog material with one of five preset colours chosen at random, then scrolls its texture
 * by 5% of the camera focus movement each frame so the fog drifts with the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class FogScript : MonoBehaviour {
    public CameraScript cameraScript;
    private Vector2 cameraPostion;
    private Vector2 fogOffset;
    private Vector2 previousCameraPosition;
    private Renderer myRenderer;
    
    [HideInInspector]
    public List<Color32> colorList = new List<Color32>();

    private void Awake()
    {
        colorList.Clear();
        colorList.Add(new Color32(86, 74, 184, 255));
        colorList.Add(new Color32(193, 162, 126, 255));
        colorList.Add(new Color32(74, 184, 84, 255));
        colorList.Add(new Color32(178, 88, 193, 255));
        colorList.Add(new Color32(77, 213, 233, 255));
    }

    private void Start () {
        myRenderer = GetComponent<Renderer>();
        // Setting the colour on the shared material changes every renderer that uses it.
        myRenderer.sharedMaterial.SetColor("_Color", colorList[Random.Range(0, colorList.Count)]);
        previousCameraPosition = cameraScript.focusPosition;
        fogOffset = Vector2.zero;
    }

    private void Update() {
        // A focus move of +2 in x gives cameraMove -2, adding -0.1 to fogOffset, so the texture
        // offset grows by 0.1.
        Vector2 cameraMove = previousCameraPosition - cameraScript.focusPosition;
        fogOffset += cameraMove * 0.05f;

        myRenderer.sharedMaterial.mainTextureOffset = -fogOffset;
        previousCameraPosition = cameraScript.focusPosition;
    }
}
