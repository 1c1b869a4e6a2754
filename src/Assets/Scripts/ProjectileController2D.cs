/*
 * Moves a bullet one physics step at a time: Move refreshes the ray origins from the collider,
 * casts one short ray forward and then translates the bullet by the step. The hit object decides
 * the outcome by tag or layer: tagged enemies take one point of damage, the player on layer 8
 * loses a life, "poisoned" objects are passed through and any other object in collisionMask stops
 * the bullet. Stopping goes through KillMe, which spawns the optional explosion and has
 * ProjectileScript destroy the object.
 */
using UnityEngine;

public class ProjectileController2D : ProjectileRayCastInfo
{
    public CollisionInfo collisions;

    private Transform myTransform;
    /// <summary>
    /// One hit point per enemy hit, passed to each enemy's GetHit.
    /// </summary>
    private short damage = 1; //hoever many hitpoints enemies can be substrated
    private ProjectileScript projectile;
    public ParticleSystem bulletExplosion;
    public bool showDebugLines = true;
    public Direction direction {get; set;}
    public override void Start()
    {
        base.Start();
        myTransform = transform;
        projectile = GetComponent<ProjectileScript>();

        if (MainScript.instance.DEBUGMODE && bulletExplosion == null) {
            Debug.LogError("No bullet explosion set for " + gameObject.name);
        }
    }

    #region Move Projectile
	public void Move(Vector2 velocity, Direction direction){
        // Origins are refreshed before the cast so the ray starts from where the bullet is now.
        UpdateRayCastOrigins();
        collisions.Reset();
        collisions.VelocityOld = velocity;
		HorizontalCollisions(velocity, direction);
        if (collisions.left) {
            projectile.SetDirection(Direction.right);
        } else if (collisions.right) {
            projectile.SetDirection(Direction.left);
        }
		// The bullet still moves after a hit; Destroy in Killme takes effect only at the end of
		// the frame.
		myTransform.Translate (velocity);
	}
    #endregion

    #region Check for collision
    private void HorizontalCollisions(Vector2 velocity, Direction direction) {
        float directionX = (direction == Direction.left) ? -1 : 1;
        float rayLenght = 0.15f;//velocity and raylenght will always be the same, not required to calculate.

        // The ray starts on the leading side, 0.05 units inside the edge, so with length 0.15 it
        // reaches 0.1 beyond the collider.
        Vector2 rayOrigin = (direction == Direction.left) ? raycastOrigins.left : raycastOrigins.right;
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLenght, collisionMask);
          
        if (MainScript.instance.DEBUGMODE)  {
			Debug.DrawRay(rayOrigin, (Vector2.right * directionX) * rayLenght, Color.white);
		}
            
        if (hit) {
            if (hit.collider.gameObject.CompareTag("defaultShootEnemy")) {
                hit.collider.gameObject.GetComponent<EnemyScript>().GetHit(damage, direction);
                KillMe();
			} else if (hit.collider.gameObject.CompareTag ("hitAndRunEnemy")) {
				hit.collider.gameObject.GetComponent<HitRunEnemyScript>().GetHit(damage, direction);
                KillMe();
			}
            else if (hit.collider.gameObject.CompareTag("alienFly")) {
                hit.collider.gameObject.GetComponent<AlienFlyScript>().GetHit(damage, direction);
                KillMe();
			}
            else if (hit.collider.gameObject.CompareTag("alienWorm")) {
                hit.collider.gameObject.GetComponent<AlienWormScript>().GetHit(damage, direction);
                KillMe();
            }
			else if (hit.collider.gameObject.CompareTag ("poisoned")) {
				//bullets go through posionned bullets
			}
			else if (hit.collider.gameObject.layer == 8) {
				// Checked before LooseLive, so a bullet that hits the living player is destroyed,
				// while bullets reaching an already dead player are not.
				if (!MainScript.instance.player.dead)
                    KillMe();
                MainScript.instance.player.LooseLive();
			}
			else { 
                KillMe();
            }
        }
    }
    #endregion

    private void KillMe() {
        if (bulletExplosion != null) {
            Instantiate<ParticleSystem>(bulletExplosion, myTransform.position, Quaternion.identity);
        }
        projectile.Killme();
        SoundManagerScript.instance.PlayBulletSmash();
    }

    #region CollisionInfo 
    public struct CollisionInfo {
        public bool left, right;
        public Vector2 VelocityOld;
        
        /// <summary>
        /// Only the side flags are cleared; Move overwrites VelocityOld itself.
        /// </summary>
        public void Reset() {
            left = right = false;
        }
    }
    #endregion
} 
