/*
 * Tracks health for the player, enemies and other hittable objects. The health setter drives side
 * effects by tag: for the player it updates the HP bar, shakes the camera and flashes the head red
 * for half a second, and for enemies it reports the health fraction. Bullet triggers deal the
 * bullet's damage once its grace time is over. Collisions cost 10 against an enemy and 1 against
 * anything else, except same-tag objects and the map. What happens at zero health also depends on
 * the tag.
 */
using UnityEngine;

/// <summary>
/// Checks if the current health of the object is 0 or below, if it is
/// it will destroy the object
/// </summary>
public class gethit : MonoBehaviour {
    public const int maxhealth = 100;

    public int _health = maxhealth;

    public int health
    {
        get { return _health; }
        set { _health = value;
            if (gameObject.tag == "Player")
            {
                // With maxhealth at 100 this equals health as a float, e.g. 73 shows 73.
                UIManager.Instance.SetHP(maxhealth * _health / 100f);
                // Shake strength follows the new health value, e.g. 50 gives 0.05.
                CameraShake.instance.Shake(0.4f, (float)value / 1000);
                PlayerController.instance._head.gameObject.GetComponent<SpriteRenderer>().color = Color.red;
                // Cancelling first restarts the 0.5 s red flash on each hit instead of stacking
                // timers.
                CancelInvoke("ReassignPlayerColor");
                Invoke("ReassignPlayerColor", 0.5f);
            }

            if(gameObject.tag == "Enemy")
            {
                // For example, 40 health reports 0.4.
                GetComponent<EnemyController>().EnemyGotDamage((float)_health/maxhealth);
            }
            }
    }

    void ReassignPlayerColor()
    {
        PlayerController.instance._head.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }

	// Use this for initialization
	void Start () {
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        bulletscript script = coll.gameObject.GetComponent<bulletscript>();
        // The tag is tested first, so script is read only for objects tagged bullet.
        if (coll.gameObject.tag == "bullet" && !script.gracetime)
        {
            health -= (int) script.damage;
            if (health <= 0)
            {
				// Removing Bounce stops the dying object's movement.
				Destroy(this.gameObject.GetComponent<Bounce>());
                if (gameObject.tag == "Enemy")

                {
                    this.GetComponent<EnemyController>().EnemyIsDead();
                    Destroy(this.GetComponent<OpenFire>());
                    Destroy(this.GetComponent<BossFire>());
                    Destroy(this.GetComponent<Collider2D>());
                    Destroy(this.GetComponent<Collider2D>());

                    // The enemy stays visible for 2 seconds, but its gethit is removed now, so
                    // later hits are not counted.
                    Destroy(this.gameObject, 2);
                    Destroy(this.GetComponent<gethit>());
                } else if (gameObject.tag == "Player")
                {
                    UIManager.Instance.PlayerIsDead();
                    Time.timeScale = 0.0f;
                } else
                {
                    Destroy(this.gameObject);
                }
            }
            // The bullet is used up on every counted hit, even when the target survives.
            Destroy(coll.gameObject);
        }
    }


    void OnCollisionEnter2D(Collision2D col)

    {
        // Contacts between objects with the same tag, such as two enemies, deal no damage.
        if(this.tag == col.gameObject.tag)
        {
            return;
        }
		//do not take damage when colliding with a map item
		if (col.gameObject.tag == "Map"){
			return;
		}
        if (col.gameObject.tag == "Enemy")
        {
            health -= Bounce.ENEMY_BOUNCE_DAMAGE;
        } else
        {
            // Goes through the setter, so a 1-point bump still updates the HP bar and hit effects.
            health--;
        }
    }

}
