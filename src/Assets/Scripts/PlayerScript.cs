/*
 * Controls the player character: Update reads keys into flags and a direction, and FixedUpdate
 * turns them into velocity, adds gravity, passes the step to Controller2D.Move, then feeds the
 * Animator and eases the detached camFollow target. Touch buttons reach the same state through
 * SetControlDown and SetControlUp. Hits and poison come from trigger contacts and from projectiles
 * calling LooseLive, and a short flashing spell follows each hit in which further hits are
 * ignored. The player starts hidden and inactive until beamIn shows it, and activeInLevel gates
 * all input and movement; beamUp ends the level and Revive returns the player to the start door.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (Controller2D))]
public class PlayerScript : MonoBehaviour
{
    private Controller2D controller;
    private const float jumpHeight = 2.5f;
    private const float jumpHeight_2nd = 0.775f; //used to calc jumpVelocity2, used by second jump
    /// <summary>
    /// Poison lasts this many seconds; Poisoned waits on it.
    /// </summary>
    private const int	POISONDURATION = 3;
    public bool     onPlatform;
    private bool    running, jump, isDead;
    /// <summary>
    /// Jumps made since last grounded: 0 on the ground, 1 after the first jump or a stool bounce
    /// (one more jump still allowed), 2 when both are used.
    /// </summary>
    private short   jumpCount;
    /// <summary>
    /// shootingEnabled is set by the touch shoot button and consumed by the next Shoot; isPoisoned
    /// blocks a new poison spell while one runs.
    /// </summary>
    private bool    jumpingEnabled, shootingEnabled, isPoisoned;
    public 	Direction 	direction;
    /// <summary>
    /// Last facing; kept when direction drops to none, so shooting and camera lookahead still know
    /// which way the player faces.
    /// </summary>
    private Direction   previousDirection;
    private float   timeToJumpApex = 0.425f;
    private float   moveSpeed      = 3f;
    /// <summary>
    /// Derived in Start from timeToJumpApex; see there for the numbers.
    /// </summary>
    private float   jumpVelocity, jumpVelocity2, gravity;
    private Vector2 velocity;
    /// <summary>
    /// Scratch state owned by Mathf.SmoothDamp; it has to persist between steps for the damping to
    /// stay smooth.
    /// </summary>
    private float   velocityXSmoothing;
    private float   accelerationTimeAirborne = .2f;
    private float   accelerationTimeGrounded = .1f;
    public ParticleSystem dustParticle;
    public Transform      gunFlashPosition;
	private ParticleSystem gunFlashParticle;
    public ParticleSystem poisonEmitter;
    /// <summary>
    /// Absolute vertical speed from the last airborne step, read by CheckForDust on landing.
    /// </summary>
    private float prevYVelocity;
    /// <summary>
    /// Terminal falling speed; velocity.y is clamped to it each step.
    /// </summary>
    private float minYVelocity = -15f;
    /// <summary>
    /// True during Flashing, so LooseLive ignores repeated hits.
    /// </summary>
    private bool hasBeenHit;
    public delegate void EventHandler();
	public event EventHandler GetHit;
    private SpriteRenderer spriteRenderer;
    public Material hitMaterial;
    private Material normalMaterial;
    public float moveCamToYPos;
    public bool isJumping { get; set;}
    public bool activeInLevel { get; 	 set;}
    public bool hasLeftLevel { get; 	 set;}
    private Animator anim;
    private Transform myTransform;
    /// <summary>
    /// Animator parameter names are hashed once so each step sets them by ID instead of by string.
    /// </summary>
    private int hVelocityHash 	= Animator.StringToHash("hVelocity");
    private int runningHash 	= Animator.StringToHash("isRunning");
    private int inAirHash 		= Animator.StringToHash("isInAir");
    private int vVelocityHash 	= Animator.StringToHash("vVelocity");
    private int isDeadHash 		= Animator.StringToHash("isDead");
    private int beamOutHash 	= Animator.StringToHash("beamOut"); //animation going up
    private int beamInHash 		= Animator.StringToHash("beamIn"); //animating coming down
    private int jumpFlipHash 	= Animator.StringToHash("doFlipJump");
    private int reviveHash 		= Animator.StringToHash("doRevive");
    private Vector2 input;
    public Bounds bounds {get;   set;}
    /// <summary>
    /// Units the camera target leads ahead of the player in the facing direction.
    /// </summary>
    private const short camLookaheadValue = 3;
    public Transform projectile;
    public float camVelocity;
    public Transform camFollow;
    /// <summary>
    /// camFollow position at Start, restored by Revive.
    /// </summary>
    private Vector3 camFollowStart;
    private TerminalScript[] terminals;
    public HeroTextCloud heroTextCloud;

    public bool dead {
        get { return isDead;}
    }

    private void Awake() {
        // camFollow is detached so it no longer moves with the player and UpdateCamVelocity can
        // ease it on its own.
        camFollow.parent = null;
        controller = GetComponent<Controller2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Stored before Flashing swaps in hitMaterial, so the original can be put back.
        normalMaterial = spriteRenderer.material;
    }
    // Use this for initialization
    private void Start()
    {
        // Hidden until beamIn shows the player with its arrival animation.
        spriteRenderer.enabled = false;
        // With timeToJumpApex 0.425: gravity = -5.25 / 0.180625 ≈ -29.07, jumpVelocity ≈ 12.35 and
        // jumpVelocity2 = 12.35 × 0.775 ≈ 9.57 units per second.
        gravity = -5.25f / Mathf.Pow(timeToJumpApex,2);
        jumpVelocity = Mathf.Abs(gravity * timeToJumpApex);
        jumpVelocity2 = jumpVelocity * jumpHeight_2nd;
        gunFlashParticle = gunFlashPosition.GetComponent<ParticleSystem>();
        jumpCount = 0;
        anim = GetComponent<Animator>();
        myTransform = this.transform;
        direction = Direction.none;
        previousDirection = Direction.right;
        // Bounds is a struct, so this is a snapshot of the collider taken at Start.
        bounds = GetComponent<BoxCollider2D>().bounds;
        isDead = false;
        isPoisoned = false;
        camVelocity = 0;
        camFollowStart = camFollow.position;
        hasBeenHit = false;
        // Terminals are collected once, so terminals spawned later are not found by
        // CloseToTerminal.
        InitTerminals();

		if (MainScript.instance.DEBUGMODE) {
			Vector3 val = MainScript.instance.GetTotalGemBulletPickupValues();
			Debug.Log(string.Format("totalgems = {0} totalbullets shot = {1}, pickups taken {2}", val.x, val.y , val.z));
			Vector2 val2 = MainScript.instance.GetTotalEnemyWorkerValues();
			Debug.Log(string.Format("monsters = {0} workers  = {1}", val2.x, val2.y));
		}
    }

    private void InitTerminals() {
        GameObject[] aTerminals = GameObject.FindGameObjectsWithTag("terminal");
        if (aTerminals.Length > 0) {
            // Array.Resize on the still-null array allocates it with one slot per tagged object.
            System.Array.Resize<TerminalScript>(ref terminals, aTerminals.Length);
            for (int i = 0; i < aTerminals.Length; i++) {
                terminals[i] = aTerminals[i].GetComponent<TerminalScript>();
            }
        }
        else {
            // A zero-length array keeps terminals non-null so CloseToTerminal can loop over it.
            System.Array.Resize<TerminalScript>(ref terminals, 0);
        }
    }

    /// <summary>
    /// Get input from keyboard
    /// </summary>
    private void Update()
    {
        // Keys are read only while alive and active, so during beamIn, after beamUp or after death
        // all keyboard input is ignored.
        if (!dead  && activeInLevel) {
        
            //If isDead no input allowed.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // The flag stays set until FixedUpdate can use it, so a press with no jump left
                // fires shortly after the next landing.
                jump = true;
            }

            // shootingEnabled lets a touch press fire the same way; Shoot clears it in both
            // branches, so one press fires once.
            if (Input.GetKeyDown(KeyCode.X) || shootingEnabled)
            {
                Shoot();
            }

            // A nearby unused terminal takes priority; only without one can the player beam out,
            // and only when the level allows leaving.
            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.C)) 
			{
                TerminalScript aTerminal;
                aTerminal = CloseToTerminal();

                if (aTerminal  != null)
                {
                    aTerminal.SwitchOn();
                }
			    else if (LevelScript.instance.allowedToleaveLevel) {
                    LevelHudScript.instance.BeamUpAndCompleteLevel();
                }
            }
            else if (Input.GetKeyDown(KeyCode.P) && !LevelScript.instance.gamePaused) {
                // Pause sits in the else branch, so a frame that also presses E or C doesn't
                // pause.
                LevelHudScript.instance.SetControlUp(ButtonTypes.pauseGame);
            }

            // While direction is left this runs every frame, reapplying input and facing without a
            // fresh key press.
            if (Input.GetKeyDown(KeyCode.LeftArrow) || (direction == Direction.left))
            {
                input.x = -1;
                GoLeft();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow) || (direction == Direction.right))
            {
                input.x = 1;
                GoRight();
            }

            // Releasing a key stops the player only if it matches the current direction, so
            // letting go of the other arrow after switching keeps the player moving.
            if ((Input.GetKeyUp(KeyCode.LeftArrow) && direction == Direction.left)  || (Input.GetKeyUp(KeyCode.RightArrow) && (direction == Direction.right)))
            {
                StopPlayer();
            }
        }
    }

    private void StopPlayer() {
        // The facing is kept in previousDirection before direction is cleared.
        previousDirection = direction;
        direction = Direction.none;
        velocity.x = 0;
        input.x = 0;
    }
    /// <summary>
    /// Move character in correct direction and do checks like jump.
    /// </summary>
    private void FixedUpdate()
    {
        if (!dead && activeInLevel) {
            // While airborne each step's speed is stored; on the landing step this is skipped, so
            // CheckForDust sees the speed just before touching down.
            if (!controller.collisions.below) {
                //if player landed from falling determine dust effect
                prevYVelocity = Mathf.Abs (velocity.y);
            }

            // Zeroing on the ground stops gravity building up while standing; on a ceiling hit it
            // cancels the rest of the upward speed.
            if (controller.collisions.below || controller.collisions.above)
            {
                velocity.y = 0;
            }


            // Jump
            if (jump) {
                // Grounded gives the first jump and jumpCount 1 allows one mid-air jump; walking
                // off a ledge leaves jumpCount 0, so no air jump is possible then. The speed is
                // then scaled by deltaTime × 50, which is 1 at a 0.02 s step.
                if (controller.collisions.below || jumpCount == 1)
                {
                    //only one "jump", the first, load the jump first jump velocity, other wise the second jump velocity
                    velocity.y = (jumpCount == 0 ? jumpVelocity : jumpVelocity2);
                    //jump faster on slower phone
                    velocity.y *= Time.deltaTime * 50f;
                    jump = false;
                    jumpCount++;
                    isJumping = true;
                    // Random.Range(0f, 1f) above 0.65 gives roughly a 35% chance of the flip
                    // animation on a second jump.
                    if (jumpCount == 2  && Random.Range(0f, 1f) > 0.65f ) { // 35% chance to do jump flip
                        anim.SetTrigger(jumpFlipHash);
                    }

                    SoundManagerScript.instance.PlayerJump();
                }
            }
            //do a jump on the platform, like a stool
            if (controller.collisions.below && controller.onJumpPlatform) {
                // A stool launches at 1.5 × jumpVelocity ≈ 18.53 before the same step scaling; the
                // flag is consumed, and jumpCount 1 leaves one more air jump at jumpVelocity2.
                velocity.y = jumpVelocity * 1.5f;
                velocity.y *= Time.deltaTime * 50f;
                controller.onJumpPlatform = false;
                jumpCount = 1;
                isJumping = true;
                SoundManagerScript.instance.PlayerStoolJump();
            }

            // The hint cloud is shown only while InReachOfDoor is true.
            heroTextCloud.IsVisible(InReachOfDoor);
            running = (direction != Direction.none);

            // Make the character walk in the input direction
            float targetVelocityX = input.x * moveSpeed;
            // SmoothDamp eases toward ±3 units per second, with a 0.1 s smoothing time on the
            // ground and 0.2 s in the air.
            velocity.x = Mathf.SmoothDamp(velocity.x,
                                          targetVelocityX,
                                          ref velocityXSmoothing,
                                          (controller.collisions.below ? accelerationTimeGrounded : accelerationTimeAirborne));
            // Apply gravity and set min falling velocity (can't fall faster than this value
            velocity.y += gravity * Time.deltaTime;

            // From rest, falling speed reaches the -15 limit after about 0.52 s (15 / 29.07).
            if (velocity.y < minYVelocity) {
                velocity.y = minYVelocity;
            }
        
            // Let our character move and do the calculation
            controller.Move(velocity * Time.deltaTime, false);
            // Called after Move so collisions.below reflects this step's landing.
            CheckForDust();

            // Set some values of the animator and reset jump related stuff
            anim.SetFloat(hVelocityHash, (Mathf.Abs(velocity.x)));
            anim.SetBool(runningHash,running);
            anim.SetBool(inAirHash, !controller.collisions.below);
            // While grounded a small negative value is sent instead of the real vertical speed.
            anim.SetFloat(vVelocityHash, (!controller.collisions.below ? velocity.y : -0.05f));

            // jumpCount is reset only after Move reports ground, so the jump check earlier in this
            // step still saw the old count.
            if (controller.collisions.below && jumpCount > 0)
            {
                jumpCount = 0;
            }

            UpdateCamVelocity();
        }
        else {
            // Dead or inactive: horizontal speed eases to zero; gravity and movement still apply
            // when dead but active, so the body keeps falling, while beaming leaves the player
            // fixed in place.
            velocity.x = Mathf.SmoothDamp(velocity.x,
                                          0f,
                                          ref velocityXSmoothing,
            							(controller.collisions.below ? accelerationTimeGrounded : accelerationTimeAirborne));
        	if (activeInLevel) {
            	velocity.y += gravity * Time.deltaTime;
                if (velocity.y < minYVelocity) {
                    velocity.y = minYVelocity;
                }
            	controller.Move(velocity * Time.deltaTime, false);
        	}
            // The camera target keeps easing in every state.
            UpdateCamVelocity();
        }
    }

    public TerminalScript CloseToTerminal () {
        // Returns null at once when there are no terminals and the player is active; otherwise
        // returns the first unused terminal whose radius exceeds the player's 2D distance to it,
        // or null.
        if (activeInLevel && terminals.Length == 0)
            return null;
        
        for (int i = 0; i < terminals.Length; i++) {
            if (!terminals[i].used && Vector2.Distance(myTransform.position, terminals[i].position) < terminals[i].radius) {
                return terminals[i];
            }
        }
        return null;
    }

    private void CheckForDust() {
        //if player lands, has awhile flying and has minimum falling speed play dust effect
        if (controller.collisions.below && (prevYVelocity > 10f)) {
            // Random.Range with ints excludes 10, so 6 to 9 out of 1 to 9 play dust: a 4 in 9
            // chance.
            if (Random.Range(1, 10) > 5) {
                dustParticle.Play();
            }
            // Cleared so one landing triggers at most one check.
            prevYVelocity = 0f;
        }
    }

    #region Beam up, activate & revive 
    public bool InReachOfDoor {
        get {
            // Distance is measured in 2D, so z is ignored; 1.5 units is the reach.
            return Vector2.Distance(myTransform.position, ExitDoorScript.instance.location) < 1.5f && activeInLevel;
        }
    } 
    public void beamUp() {
        // hasLeftLevel makes beaming out happen only once.
        if (!hasLeftLevel) {
            anim.SetTrigger(beamOutHash);
            activeInLevel = false;
            hasLeftLevel = true;
			SoundManagerScript.instance.PlayBeamOut();
        }
    }

    public  IEnumerator beamIn() {
        // The player is frozen for 2.25 s in total: 1 s hidden, then 1.25 s of arrival animation
        // before control returns.
        activeInLevel = false;
        yield return new WaitForSeconds(1f);
        spriteRenderer.enabled = true;
        anim.SetTrigger (beamInHash);
		SoundManagerScript.instance.PlayBeamIn();
		//Fix player won't go left of right
		yield return new WaitForSeconds(1.25f);
	    activeInLevel = true;
    }
    #endregion

    #region touchscreen controls
    /// <summary>
    /// Touch mirror of the key-up check in Update: releasing a button stops the player only if it
    /// matches the current direction.
    /// </summary>
    public void SetControlUp(ButtonTypes buttonType) {
        //if button is for left or right and it's in the orignal direction it started with
        if ((buttonType == ButtonTypes.left && direction == Direction.left) ||
            (buttonType == ButtonTypes.right && direction == Direction.right)) {
            StopPlayer();
        }
    }

    public void SetControlDown(ButtonTypes buttonType) {
        // Touch presses are ignored while beaming in or out.
        if (!activeInLevel) return;
        switch (buttonType) {
            case ButtonTypes.left:
                GoLeft();
                break;
            case ButtonTypes.right:
                GoRight();
                break;
            case ButtonTypes.jump:
                jump = true;
                break;
            case ButtonTypes.shoot:
                // The shot happens in the next Update through shootingEnabled.
                shootingEnabled = true;
                break;
        }
    }
    #endregion

    public void UpdateCamVelocity() {
        float camX = camFollow.position.x;
        float camY = camFollow.position.y;

        if (previousDirection == Direction.right) {
            // Each step the target moves at most 4.5 × deltaTime horizontally (0.09 at a 0.02 s
            // step) toward 3 units ahead, and 6.75 × deltaTime vertically toward the player; if
            // previousDirection is none, it stays where it is.
            camX = Mathf.MoveTowards(camX, myTransform.position.x +camLookaheadValue, Time.deltaTime * 4.5f);
            camY = Mathf.MoveTowards(camY, myTransform.position.y, Time.deltaTime * 6.75f);
        }
        else if (previousDirection == Direction.left) {
            camX = Mathf.MoveTowards(camX, myTransform.position.x - camLookaheadValue, Time.deltaTime * 4.5f);
            camY = Mathf.MoveTowards(camY, myTransform.position.y, Time.deltaTime * 6.75f);
        }

        // z is forced to 0.
        camFollow.position = new Vector3(camX, camY, 0);
    }

    #region Life reducion and state controll

    public void LooseLive() {
        if (!dead && !hasBeenHit) {
            // Subscribers run before lives is read, so the lives == 0 check sees any change they
            // make.
            if (GetHit != null) {
                GetHit();
            }

			SoundManagerScript.instance.PlayerDeath();
            if (LevelScript.instance.lives == 0) {
                Die();
            }
            else {
                StartCoroutine(Flashing());
            }
        }
    }

    private IEnumerator Flashing() {
        hasBeenHit = true;
        bool hasFaded = false;
        // Five steps of 0.25 s: hit, normal, hit, normal, hit, then normal again, giving 1.25 s in
        // which further hits are ignored.
        for (int i = 1; i <= 5; i++) {
            spriteRenderer.material = hasFaded ? normalMaterial : hitMaterial;
            hasFaded = !hasFaded;
            yield return new WaitForSeconds(0.25f);
        }
        spriteRenderer.material = normalMaterial;
        hasBeenHit = false;
    }

    private void Die() {
        // isDead stops input, movement and damage checks until Revive clears it.
        isDead = true;
        anim.SetTrigger(isDeadHash);
        previousDirection = direction;
        direction = Direction.none;
        velocity.x = 0;
    }

    public bool isFalling() {
        return (velocity.y < 0);
    }

    public bool inAir() {
        return (!controller.collisions.below);
    }
    #endregion


    #region Player controlls 
	/// <summary>
	/// Setting previousDirection too keeps shooting and camera lookahead on the current facing; an
	/// x scale of -1 mirrors the sprite and any children.
	/// </summary>
	private void GoLeft(){
		if (!isDead) {
			direction = Direction.left;
			previousDirection = direction;
			input.x = -1;
			myTransform.localScale = new Vector3 (-1, 1, 1);
		}
	}

	private void GoRight(){
		if (!isDead)
		{
			direction = Direction.right;
			previousDirection = direction;
			input.x = 1;
			myTransform.localScale = new Vector3 (1, 1, 1);
		}

	}

    private void Jump(){
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (activeInLevel && !isDead) {
        	// Layer 19 returns the player to the start door and skips every other check for this
        	// contact.
        	if (other.gameObject.layer == 19) {
        		ResetPlayerPosition ();
        		return;
        	}

        	// Layer 16 can both cost a life and poison.
        	if (other.gameObject.layer == 11 || other.gameObject.layer == 16) {
        		LooseLive ();
        	}
        	// While a poison spell runs, new poison sources are ignored.
        	if (!isPoisoned) {
        		if (other.gameObject.layer == 16 ||
        		    other.gameObject.layer == 17 || other.gameObject.CompareTag ("alienWorm") || other.gameObject.CompareTag ("poisoned")) {
        			if (MainScript.instance.DEBUGMODE) Debug.Log (" poisoned  by " + other.gameObject.name);
        			if (other.gameObject.layer == 16) {
        				// Only layer 16 objects are told to fire their own "poisoned" trigger.
        				other.GetComponent<Animator> ().SetTrigger ("poisoned");
        			}
					SoundManagerScript.instance.PlayerPoisoned();
        			StartCoroutine (Poisoned ());
        		}
        	}
        }
    }

    #endregion

    #region bullet
    private void Shoot() {
		if (LevelScript.instance.bullets > 0) {
			Transform bullet = Instantiate<Transform> (projectile, gunFlashPosition.position, Quaternion.identity);
			// The bullet flies in the current direction, or in the last facing when standing
			// still.
			bullet.GetComponent<ProjectileScript> ().SetDirection (direction == Direction.none ? previousDirection : direction);
			shootingEnabled = false;
			gunFlashParticle.Play ();
			SoundManagerScript.instance.PlayerShoot(false);
			// Ammo drops and the fired count rises only when a bullet was spawned.
			LevelScript.instance.bullets--;
			LevelScript.instance.bulletsFired++;
		}
		else {
			// The true argument is used only when no bullets remain.
			SoundManagerScript.instance.PlayerShoot(true);
			shootingEnabled = false;
		}
    }
    #endregion

    #region poisoned
    private void ResetPlayerPosition() {
    	// Sends the player back to the start door and reports the fall through analytics.
    	myTransform.position = StartDoorScript.instance.doorPosition;
    	MainScript.instance.SendAnaliticsPlayerFellThroughLevel ();
    }

    IEnumerator Poisoned (){
        // isPoisoned stays true for POISONDURATION seconds while the emitter plays.
        isPoisoned = true;
		poisonEmitter.Play();
		yield return new WaitForSeconds(POISONDURATION);
        poisonEmitter.Stop();
		isPoisoned = false;
	}

    public void Revive () {
        //beam player in again
        myTransform.position = StartDoorScript.instance.doorPosition;
        // The camera target jumps back to its Start position instead of easing.
        camFollow.position = camFollowStart;
        isDead = false;
        // Level counters are cleared on revive.
        LevelScript.instance.bulletsFired = 0;
        LevelScript.instance.pickupsTaken = 0;
        LevelScript.instance.gemsTaken = 0;
        LevelScript.instance.workerFreed = 0;
        LevelScript.instance.enemyKilled = 0;
        LevelHudScript.instance.IncreaseLives();
        anim.SetTrigger (reviveHash);
        // beamIn keeps the player inactive for 2.25 s, so no input is read right after reviving.
        StartCoroutine(beamIn());
    }
    #endregion
}
