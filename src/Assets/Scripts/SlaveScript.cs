using UnityEngine;

/// <summary>
/// A captive worker, freed once when the player comes within reach.
/// </summary>
public class SlaveScript : MonoBehaviour
{
    public float reach = 1f;
    bool freed;
    Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    void FixedUpdate()
    {
        PlayerScript player = MainScript.instance.player;

        if (!freed && player.activeInLevel && Vector2.Distance(myTransform.position, player.transform.position) < reach)
        {
            freed = true;
            SoundManagerScript.instance.PlaySlaveHack();
            LevelScript.instance.FreeCaptive();
        }
    }
}
