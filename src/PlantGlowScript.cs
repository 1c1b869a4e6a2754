/*
 * Pulses the alpha of a shared material's _TintColor every 0.1 s, rising until it passes 0.3 and
 * then falling until it drops below 0.125. Because the material is shared, every renderer using it
 * pulses together.
 */
using UnityEngine;
using System.Collections;

public class PlantGlowScript : MonoBehaviour {

    float alpha;
    Color color;

    Material myMat;
    bool up;

    WaitForSeconds wait01;

    // Use this for initialization
    void Start ()
    {


        // Use shared material to prevent memory leaks.. :(
        myMat = GetComponent<MeshRenderer>().sharedMaterial;
        // Created once and reused on every pass, instead of making a new wait object each loop.
        wait01 = new WaitForSeconds(0.1f);

        color = myMat.GetColor("_TintColor");

        up = true;
        StartCoroutine(ChangeColor());
	}
	
	IEnumerator ChangeColor ()
    {

        while (true)
        {
            if (up)
            {
                // Steps are 0.1175, so the bounds are overshot. Starting from alpha 0.2, it goes
                // to 0.3175 (turning down), then 0.2, then 0.0825 (turning up), and keeps cycling
                // through those three values.
                color.a += 0.1f * 1.175f;

                if(color.a > 0.3f)
                {
                    up = !up;
                }
            }
            else if (!up)
            {
                color.a -= 0.1f * 1.175f;

                if (color.a < 0.125f)
                {
                    up = !up;
                }
            }


            myMat.SetColor("_TintColor", color);

            yield return wait01;
        }
    }
}
