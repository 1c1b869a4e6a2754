/*
 * Makes an object collectible by distance. Each FixedUpdate compares the distance to the player
 * against twice the collider radius. The first time the player is close enough, PickedUp reports
 * the type and position to LevelScript and spawns an optional explosion. It then plays a sound and
 * animation chosen by type. Gems and the other eaten types are destroyed after their animation,
 * while a box of crystals stays and switches to its empty look.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

[RequireComponent(typeof(CircleCollider2D))]
public class PickupScript : MonoBehaviour
{
    public PickUpTypes pickupType; // gem, cookie, cheery, crystal, box with crsytals
    public Transform explosion;
    public ParticleSystem plusOne;
    public Color32 particleColor;
    public ParticleSystem crystalPS;
    public GameObject glow;
    public GameObject emptyBox;
    SpriteRenderer spriteRenderer;

    Transform myTransform;
    bool hitMe;
    CircleCollider2D collider;
    bool hasBeenPickedUp;
    Animation pickUpAnim;
    Animator animator;

    /// <summary>
    /// The trigger name is hashed once per instance so SetTrigger does not hash the string on every
    /// pickup.
    /// </summary>
    int pickupHash = Animator.StringToHash("pickedup");


    void Awake()
    {
        myTransform = transform;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        collider = GetComponent<CircleCollider2D>();

        hasBeenPickedUp = false;

        if (pickupType == PickUpTypes.gem)
        {
            pickUpAnim = GetComponent<Animation>();

            // Gems need at least two children; both are set to z -0.1 relative to the gem.
            transform.GetChild(0).localPosition = new Vector3(0, 0, -0.1f);
            transform.GetChild(1).localPosition = new Vector3(0, 0, -0.1f);
        }
        else
        {
            // Gems play a legacy Animation, while every other type plays an Animator trigger.
            animator = GetComponent<Animator>();
        }
    }


    public void PickedUp()
    {
        LevelScript.instance.PickUp(pickupType, myTransform.position);

        if (explosion != null)
        {
            Instantiate(explosion, myTransform.position, Quaternion.identity);
        }

        if (pickupType == PickUpTypes.gem )
        {
            if (plusOne != null)
            {

                // The colour is set on the referenced system before cloning, so the spawned copy
                // carries particleColor.
                plusOne.startColor = particleColor;

                Instantiate(plusOne, myTransform.position, Quaternion.identity);



                // The gem sound sits inside the plusOne check, so it only plays when plusOne is
                // assigned.
                SoundManagerScript.instance.PlayGemPickUp();
            }
        }

        // gem is handled by animation

        
        if (pickupType == PickUpTypes.gem)
        {
            pickUpAnim.Play();
            // KillMe is scheduled for the clip's full length, so the gem is removed only after its
            // animation ends.
            Invoke ("KillMe",pickUpAnim.clip.length);
        }
        // box of crystals
        else if (pickupType == PickUpTypes.boxOCrystals)
        {
            // A box is never scheduled for KillMe; it stays in the scene showing emptyBox.
            glow.SetActive(false);
            emptyBox.SetActive(true);
            spriteRenderer.enabled = false;
            crystalPS.Stop();
            spriteRenderer.enabled = false;

            SoundManagerScript.instance.PlayGunPickUp();

        }
       
		// all other
		else
		{
			
			if(pickupType == PickUpTypes.cherry || pickupType == PickUpTypes.cookie){
				SoundManagerScript.instance.PlayEatBite();
			}else
			{
				SoundManagerScript.instance.PlayGunPickUp();
			}
			
			
           animator.SetTrigger(pickupHash);

            // Other types are destroyed 0.75 s after the trigger, regardless of their Animator
            // clip length.
            Invoke("KillMe", 0.75f);
        }

        
        // The flag keeps FixedUpdate from calling PickedUp again; PickedUp does not check the flag
        // itself.
        hasBeenPickedUp = true ;
    }



	void FixedUpdate () {
	
        if (!hasBeenPickedUp)
        {
            // The collider radius is used unscaled and z is ignored; for example, radius 0.5
            // triggers within 1 world unit.
            if (Vector2.Distance(myTransform.position, MainScript.instance.player.transform.position) < collider.radius * 2)
            {
                PickedUp();
            }
        }

        
	}


    void KillMe()
    {
        if (pickupType == PickUpTypes.gem)
        {
            Destroy(this.gameObject);
        }else
        {
            // Non-gem pickups remove their parent, so they must sit under a holder object that
            // owns the whole pickup.
            Destroy(this.myTransform.parent.gameObject);
        }
    }
}
