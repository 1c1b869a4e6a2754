using UnityEngine;

/// <summary>
/// Unity adds an AudioSource to this object when the script is attached, but every sound plays
/// through one of the two source fields below.
/// </summary>
[RequireComponent(typeof(AudioSource))]

/// <summary>
/// Script for playing all sound effects in the game.
/// Each type of sound has a method that may need to be used multiple times
/// during the level.
/// The two major differences are the pickupAudioSource and the playerAudioSource.
/// </summary>
public class SoundManagerScript : MonoBehaviour {

    /// <summary>
    /// This is set in Awake, so it stays null until this component wakes; every Play method also
    /// needs MainScript.instance to be set by then.
    /// </summary>
    public static SoundManagerScript instance;

    /// <summary>
    /// Sound for when picking up a diamond
    /// </summary>
    public AudioClip gemPickup;

    /// <summary>
    /// Sound for when picking up a gun
    /// </summary>
    public AudioClip ammoPickup;

    /// <summary>
    /// Sound for when its starts it's journey
    /// </summary>
    public AudioClip platformStart;

    /// <summary>
    /// The sound for when the player shoots
    /// </summary>
    public AudioClip playerShoot;

    /// <summary>
    /// The sound for when the player shoots without ammo
    /// </summary>
    public AudioClip playerShootEmpty;

    /// <summary>
    /// The sound for when the player jumps
    /// </summary>
    public AudioClip playerJumpClip;

    /// <summary>
    /// The sound for when the player is poisoned
    /// </summary>
    public AudioClip playerPoisonedClip;

    /// <summary>
    /// The sound for when the player is on the stool jumping
    /// </summary>
    public AudioClip playerStoolJumpClip;

    /// <summary>
    /// The sound for when the player is beaming out
    /// </summary>
    public AudioClip beamOutClip;

    /// <summary>
    /// The sound for when the player is beaming in
    /// </summary>
    public AudioClip beamInClip;
    
    /// <summary>
    /// The sound for when the player has gotten all gems
    /// </summary>
    public AudioClip gemCountClip;

    /// <summary>
    /// The sound for when the player is slamming because for example hack them
    /// </summary>
	public AudioClip slaveHackClip;

    /// <summary>
    /// The sound for when the fly dies
    /// </summary>
	public AudioClip flySplatClip;

    /// <summary>
    /// The sound for when a bullet is destroyed
    /// </summary>
	public AudioClip bulletsmashClip;

    /// <summary>
    /// The sound for when the plant is shooting
    /// </summary>
	public AudioClip plantShoot;

    /// <summary>
    /// The sound for when the worm dies
    /// </summary>
	public AudioClip wormDeathClip;

    /// <summary>
    /// The sound for when the beast dies
    /// </summary>
    public AudioClip beastGruntClip;

    /// <summary>
    /// The sound for when someone is biting something
    /// </summary>
    public AudioClip eatBiteClip;

    /// <summary>
    /// The sound for when the slug is spitting
    /// </summary>
    public AudioClip toxicDropletClip;

    /// <summary>
    /// The sound for when the player gets hurt 
    /// </summary>
    public AudioClip ouchClip;

    /// <summary>
    /// The sound for when a heart or star is dropped
    /// </summary>
    public AudioClip heartDropClip;

    /// <summary>
    /// The sound for when the star gets dropped
    /// </summary>
    public AudioClip starGemDropClip;

    /// <summary>
    /// The sound for when the player dies
    /// </summary>
    public AudioClip playerDeathClip;

    /// <summary>
    /// The sound for when the the portal's plank flies away
    /// </summary>
    public AudioClip portalPlankRemove;

    /// <summary>
    /// The audioscource responsible for pickups 
    /// </summary>
    public AudioSource pickupAudioSource;

    /// <summary>
    /// The audioscource responsible for the player
    /// </summary>
    public AudioSource playerAudioSource;

    void Awake()
    {
        // If a scene has more than one manager, the last one to wake replaces the reference.
        instance = this;
    }

    /// <summary>
    /// Should the player audio source be on a loop
    /// </summary>
    /// <param name="value">True to loop the player audio source</param>
    public void SetLoop(bool value)
    {
        // Loop only affects clips started with Play(), as in PlayGemCount; PlayOneShot sounds
        // always play once.
        playerAudioSource.loop = value;
    }


    /// <summary>
    /// Plays the gem pickup sound
    /// </summary>
    public void PlayGemPickUp()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // The clip field only matters for Play(); PlayOneShot below is given its clip directly.
        if (pickupAudioSource.clip != gemPickup)
        {
            pickupAudioSource.clip = gemPickup;
        }

        // A random pitch from 1.0 to 1.3 keeps quick repeated pickups from sounding identical.
        pickupAudioSource.pitch = Random.Range(1.0f, 1.3f);
        // Pitch and volume belong to the shared source, so they persist into later calls until
        // another method overwrites them.
        pickupAudioSource.volume = 0.125f;
        pickupAudioSource.PlayOneShot(gemPickup);
    }

    /// <summary>
    /// Plays the gun pickup sound
    /// </summary>
    public void PlayGunPickUp()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // This is a narrow band, about five to ten percent above normal pitch.
        pickupAudioSource.pitch = Random.Range(1.05f, 1.1f);
        pickupAudioSource.volume = 0.25f;
        pickupAudioSource.PlayOneShot(ammoPickup);
    }

    /// <summary>
    /// Plays the gem pickup sound
    /// </summary>
    public void PlayAmmoPickUp()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        pickupAudioSource.pitch = Random.Range(1.05f, 1.1f);
        pickupAudioSource.volume = 0.25f;
        pickupAudioSource.PlayOneShot(gemPickup);
    }

    /// <summary>
    /// Plays the platform start sound which is like a jet-off sound
    /// </summary>
    public void PlatformStart()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        if (pickupAudioSource.clip != platformStart)
        {
            pickupAudioSource.clip = platformStart;
        }


        // A range of 0.92 to 1.08 varies the pitch by roughly eight percent either way.
        pickupAudioSource.pitch = Random.Range(0.92f, 1.08f);
        pickupAudioSource.volume = 0.25f;
        pickupAudioSource.PlayOneShot(platformStart);
    }

    /// <summary>
    /// Plays the plant shooting sound
    /// </summary>
    public void PlantShoot()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        pickupAudioSource.pitch = Random.Range(0.92f, 1.08f);
        pickupAudioSource.volume = 0.25f;
        pickupAudioSource.PlayOneShot(plantShoot);
    }

    /// <summary>
    /// Plays the shooting sound
    /// </summary>
    /// <param name="empty">True when the player has no ammo left</param>
    public void PlayerShoot(bool empty)
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Shots vary by four percent either way on the player source, which is shared with jumps,
        // drops and beaming.
        playerAudioSource.pitch = Random.Range(0.96f, 1.04f);
        playerAudioSource.volume = 0.25f;

        // With no ammo the dry-fire clip plays instead, at the same pitch and volume.
        if (empty)
        {
            playerAudioSource.PlayOneShot(playerShootEmpty);
        }
        else
        {
            playerAudioSource.PlayOneShot(playerShoot);
        }
    }

    /// <summary>
    /// Plays the player jump sound
    /// </summary>
    public void PlayerJump()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Jumps only ever go down in pitch, from 0.92 up to 1.0.
        playerAudioSource.pitch = Random.Range(0.92f, 1.0f);
        playerAudioSource.volume = 0.15f;
        playerAudioSource.PlayOneShot(playerJumpClip);
    }

    /// <summary>
    /// Plays the player poisoned sound
    /// </summary>
    public void PlayerPoisoned()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Pitch is not set here, so it keeps whatever the last player sound left, for example 1.3
        // after PlayGemStarDropGreen.
        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(playerPoisonedClip);
    }

    /// <summary>
    /// Plays the player jump sound on the stool
    /// </summary>
    public void PlayerStoolJump()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(playerStoolJumpClip);
    }

    /// <summary>
    /// Plays the portal plank remove sound
    /// </summary>
    public void PlayPortalPlankRemove()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Pitch is inherited from the previous pickup-source sound, such as a value in the gem
        // range of 1.0 to 1.3.
        pickupAudioSource.volume = 0.25f;
        pickupAudioSource.PlayOneShot(portalPlankRemove);
    }

    /// <summary>
    /// Plays the player beaming out sound
    /// </summary>
    public void PlayBeamOut()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Pitch is inherited here too; only the volume changes.
        playerAudioSource.volume = 0.1f;
        playerAudioSource.PlayOneShot(beamOutClip);
    }

    /// <summary>
    /// Plays the player beaming in sound
    /// </summary>
    public void PlayBeamIn()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Don't pitch this sound, it plays at a consistant speed so never 
        // run out
        playerAudioSource.pitch = 1f;
        playerAudioSource.volume = 0.15f;
        playerAudioSource.PlayOneShot(beamInClip);
    }

    /// <summary>
    /// Plays the worm dying sound
    /// </summary>
    public void PlayWormDeath()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Don't pitch this sound, it plays at a consistant speed so never 
        // run out
        playerAudioSource.pitch = 1f;
        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(wormDeathClip);
    }

    /// <summary>
    /// Plays the beast dying sound
    /// </summary>
    public void PlayBeastDeath()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Don't pitch this sound, it plays at a consistant speed so never 
        // run out
        playerAudioSource.pitch = 1f;
        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(beastGruntClip);
    }

    /// <summary>
    /// Plays the heart dropping sound
    /// </summary>
    public void PlayHeartDrop()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Don't pitch this sound, it plays at a consistant speed so never 
        // run out
        playerAudioSource.pitch = 1f;
        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(heartDropClip);
    }

    /// <summary>
    /// Plays the gem star dropping sound
    /// </summary>
    public void PlayGemStarDropGreen()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // The fixed 1.3 pitch is what sets this apart from PlayGemStarDropRed, which plays the
        // same clip at 1.0.
        playerAudioSource.pitch = 1.3f;

        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(starGemDropClip);
    }

    /// <summary>
    /// Plays the gem star dropping sound
    /// </summary>
    public void PlayGemStarDropRed()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Don't pitch this sound, it plays at a consistant speed so never 
        // run out
        playerAudioSource.pitch = 1f;
        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(starGemDropClip);
    }

    /// <summary>
    /// Plays the star dropping sound
    /// </summary>
    public void PlayStarDrop()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Don't pitch this sound, it plays at a consistant speed so never 
        // run out
        playerAudioSource.pitch = 1f;
        playerAudioSource.volume = 0.25f;
        playerAudioSource.PlayOneShot(heartDropClip);
    }

    /// <summary>
    /// Plays the same gem pickup sound for when player has all gems
    /// It can be played over a few times
    /// </summary>
    public void PlayGemCount()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Don't pitch this sound, it plays at a consistant speed so never 
        // run out
        playerAudioSource.pitch = 1f;
        playerAudioSource.volume = 0.155f;
        // Setting the clip and calling Play() restarts it rather than layering it, and it honours
        // the loop flag from SetLoop.
        playerAudioSource.clip = gemCountClip;
        playerAudioSource.Play();
    }

    /// <summary>
    /// Plays the slam sound
    /// </summary>
	public void PlaySlaveHack()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // This is half the usual 0.25 volume.
        pickupAudioSource.volume = 0.125f;
        pickupAudioSource.PlayOneShot(slaveHackClip);
    }

    /// <summary>
    /// Plays the splat sound for a fly dying
    /// </summary>
	public void PlayFlySplat()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        pickupAudioSource.volume = 0.25f;
        pickupAudioSource.PlayOneShot(flySplatClip);
    }

    /// <summary>
    /// Plays the toxic droplet sound
    /// </summary>
    public void PlayToxicDroplet()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        pickupAudioSource.volume = 0.25f;
        pickupAudioSource.PlayOneShot(toxicDropletClip);
    }

    /// <summary>
    /// Plays the bullet smash sound
    /// </summary>
	public void PlayBulletSmash()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        pickupAudioSource.volume = 0.15f;
        pickupAudioSource.PlayOneShot(bulletsmashClip);
    }

    /// <summary>
    /// Plays the eating sound
    /// </summary>
    public void PlayEatBite()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Full volume, four times the 0.25 used by most effects.
        pickupAudioSource.volume = 1.0f;
        pickupAudioSource.PlayOneShot(eatBiteClip);
    }

    /// <summary>
    /// Plays the player death sound
    /// </summary>
    public void PlayerDeath()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // At 0.35, this is louder than most other pickup-source effects.
        pickupAudioSource.volume = 0.35f;
        pickupAudioSource.PlayOneShot(playerDeathClip);
    }

    /// <summary>
    /// Plays the ouch sound
    /// </summary>
    public void PlayOuch()
    {
        // Don't play if sound is disabled
        if (MainScript.instance.soundEnabled == false)
        {
            return;
        }

        // Full volume, matching PlayEatBite.
        pickupAudioSource.volume = 1.0f;
        pickupAudioSource.PlayOneShot(ouchClip);
    }
}
