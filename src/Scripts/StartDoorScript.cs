using UnityEngine;

public class StartDoorScript : MonoBehaviour {
    public static StartDoorScript instance;
    public Vector3 doorPosition { get; set; } // where the player beams in and is put back

    void Awake()
    {
        if (instance == null)
            instance = this;

        doorPosition = this.transform.position;
    }
}
