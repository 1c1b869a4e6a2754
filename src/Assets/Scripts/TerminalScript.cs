using UnityEngine;

/// <summary>
/// A terminal sets its moving platform going, once, when the player switches it on.
/// </summary>
public class TerminalScript : MonoBehaviour
{
    public PlatformController platform;
    public float radius = 1.5f;             // how close the player must be to use the terminal

    public bool used { get; private set; }

    public Vector3 position
    {
        get { return transform.position; }
    }

    public void SwitchOn()
    {
        if (!used)
        {
            used = true;
            platform.active = true;
            SoundManagerScript.instance.PlatformStart();
        }
    }
}
