using UnityEngine;
/// <summary>
/// Creates a tower that shoots towards the player at a constant rate
/// </summary>
public class OpenFire : MonoBehaviour {

	public GameObject bullet;
	public float cooldown=2;
	private float time;
	private float nextime;
	private GameObject target;
	private Bounce bnc;


	// Use this for initialization
	void Start () {
		time = Time.time;
		// Time is kept as its own running total, so the first shot comes one cooldown after Start.
		nextime = time + cooldown;
		target = GameObject.FindGameObjectWithTag("Player");
		bnc = target.GetComponent<Bounce>();

	}
	

	void Update () {
		time += Time.deltaTime;
		if (time >= nextime) {
			Fire ();
			nextime = time + cooldown;
		}
	}

	void Fire() {
		GameObject nb = Instantiate (bullet, transform.position, transform.rotation);
		// The bullet's path adds half of the player's velocity to this offset to lead a moving
		// target.
		Vector2 dist = target.transform.position - transform.position;
		//predict player movement
		float ax = dist.x + this.bnc.speed.x*.5f;
		float ay = dist.y + this.bnc.speed.y*.5f;
		// Rotation follows the led path; the 90 degree shift lines the sprite's up axis
		// with the aim.
		float rotZ = Mathf.Atan2(ay, ax) * Mathf.Rad2Deg + 90f;
		nb.transform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
		nb.GetComponent<Bounce> ().xspeed = ax;
		nb.GetComponent<Bounce> ().yspeed = ay;
		// Clearing both flags makes Bounce use xspeed and yspeed, scaled to its velocity, in its
		// Start.
		nb.GetComponent<Bounce> ().randomize_direction = false;
		nb.GetComponent<Bounce> ().randomize_speed = false;


	}
}
