/*
 * Runs an exit door that is boarded with planks. Start collects the active plank children and
 * hides any beyond the level's maxCaptivesToSave. Each run of the removePlank coroutine shows the
 * TNT, waits 1.25 seconds, hides the next plank, replays the particle burst and plays a sound.
 * Removing the plank that reaches maxCaptivesToSave activates the portal and its glow and sets
 * doorOpenend, which readyToLeave reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExitDoorScript : MonoBehaviour {
    public static ExitDoorScript instance;
    private GameObject portal;
    List<SpriteRenderer> planks = new List<SpriteRenderer>();
    private int plankIndex;
    private ParticleSystem plankEmitter;
    /// <summary>
    /// Reports plankIndex + 1, so it reads 1 before any plank is removed.
    /// </summary>
    public int planksLeft{ get { return plankIndex + 1; } }
    public bool doorOpenend;
    public Vector3 location { get; set; }
    public GameObject tnt;
    public MeshRenderer protalGlow;
    public Animator explodeTNTanimation;
    private int tntExplodeHash = Animator.StringToHash("boom");

    void Awake()
    {
        // The first door to wake takes the static slot; later ones still run but are not reachable
        // through instance.
        if (instance == null)
            instance = this;

        plankIndex = 0;
        location = this.transform.position; // get the location of the door
        doorOpenend = false;
        tnt.SetActive(false);
    }

    public void Start()
    {
        plankEmitter = GetComponent<ParticleSystem>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Collects only the plank children that are active, in child order, which is the order
            // removePlank takes them off.
            if (transform.GetChild(i).CompareTag("plank") && transform.GetChild(i).GetComponent<SpriteRenderer>().gameObject.activeSelf)
            {
                planks.Add(transform.GetChild(i).GetComponent<SpriteRenderer>());

                // With 5 planks and a maximum of 3, the fourth and fifth renderers start disabled.
                if (planks.Count > LevelScript.instance.maxCaptivesToSave)
                    planks[planks.Count-1].enabled = false;

            }
            else if (transform.GetChild(i).CompareTag("portal"))
            {
                portal = transform.GetChild(i).gameObject;
            }
        }

        protalGlow.enabled = false;

    }

    public IEnumerator removePlank()
    {
        tnt.SetActive(true);
        explodeTNTanimation.SetTrigger(tntExplodeHash);
        
        yield return new WaitForSeconds(1.25f);

        // Guards the index, so calls made after every listed plank is gone only play the TNT
        // effect.
        if (plankIndex < planks.Count)
        {
            planks[plankIndex].enabled = false;
            plankEmitter.Stop();
            // Stopping and rewinding before Play restarts the burst even if the previous one is
            // still running.
            plankEmitter.time = 0;
            plankEmitter.Play();
            SoundManagerScript.instance.PlayPortalPlankRemove();
            plankIndex++;

            if(plankIndex == LevelScript.instance.maxCaptivesToSave)
            {
                portal.SetActive(true);
                doorOpenend = true;
                protalGlow.enabled = true;
            }
        }

        yield return new WaitForSeconds(1.5f);
        tnt.SetActive(false);
    }

    public bool readyToLeave { get { return doorOpenend; } }
}
