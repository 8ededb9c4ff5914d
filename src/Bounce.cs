using UnityEngine;
using System;
/// <summary>
/// The purpose of this script is to describe the behavior of the bullet.
/// The bullet has a certain velocity.
/// </summary>
public class Bounce : MonoBehaviour
{
	
	public float velocity = 5.0f; //how fast is the bullet going?
	public bool randomize_direction = true;
	public bool randomize_speed = true;


	public float xspeed = 1.0f;  //determines initial movement in x direction
	public float yspeed = 1.0f;  //determines initial movement in y direction

	public const int	BOUNCE_DAMAGE		= 1;
    public const int    ENEMY_BOUNCE_DAMAGE = 10;

    public Transform transform; //transform field, determines location of object to be rendered on screen
	public Vector3 speed;  //direction object is going in.
    private bool _speedHasBeenSet = false;

    public void SetSpeed(Vector3 newSpeed)
    {
        // Drops z so the normalized direction stays in the 2D plane.
        newSpeed = new Vector3(newSpeed.x, newSpeed.y);
        speed = newSpeed.normalized * velocity;
        _speedHasBeenSet = true;
    }

    public void SetSpeed(Vector3 newSpeed, float newVelocity)
    {
        velocity = newVelocity;
        newSpeed = new Vector3(newSpeed.x, newSpeed.y);
        speed = newSpeed.normalized * velocity;
        _speedHasBeenSet = true;
    }

    // Use this for initialization
    void Start () {

        if (!this._speedHasBeenSet)
        {
            if (randomize_direction)
            {
                // Each component lies in 0.5 to 1, so random starts always head up and right.
                speed = new Vector3(UnityEngine.Random.value * 0.5f + 0.5f, UnityEngine.Random.value * 0.5f + 0.5f);
            }
            else
            {
                speed = new Vector3(xspeed, yspeed); //move speed in the given direction at a given velocity.
            }
            if (randomize_speed)
            {
                // Scales speed by 50 to 100 percent of velocity; e.g. velocity 5 gives 2.5 to 5
                // units per second.
                speed = speed.normalized * this.velocity * (UnityEngine.Random.value * 0.5f + 0.5f);
            }
            else
            {
                speed = speed.normalized * this.velocity;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Lerping from p to p + speed by deltaTime equals p + speed * deltaTime, while deltaTime
        // stays below 1.
        Vector3 lerped = Vector3.Lerp(transform.position, transform.position + speed, Time.deltaTime);
        transform.position = lerped; //the next position is the position plus (speed)*(time).            
    }

	
	void OnCollisionEnter2D (Collision2D col) 
	{
		// Only the first contact is used to reflect, so the magnitude is kept and only the
		// direction changes.
		ContactPoint2D contact = col.contacts[0];
		speed = Vector3.Reflect (speed, contact.normal);
	}

	public void Recoil(Vector3 nrm)
    {
        // Pushes opposite to the given direction, at five times velocity for 0.07 s.
        speed = nrm * -1;
        velocity *= 5;
        speed = speed.normalized * velocity;      
        Invoke("ResetSpeed", 0.07f);
    }

    private void ResetSpeed()
    {
        // Undoes the multiply by 5; overlapping Recoil or Charge calls each queue their own reset,
        // so the pairs must stay balanced.
        velocity = velocity / 5;
        speed = speed.normalized * velocity;
    }

    public void Charge(float direction = 1)
    {
        velocity *= 5;
        // The dash follows the up vector of the first grandchild; the direction argument is not
        // used.
        speed = transform.GetChild(0).GetChild(0).up * velocity;
        
        Invoke("ResetSpeed", 0.15f);
    }
}
