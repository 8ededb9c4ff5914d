/*
 * Pickup that, when the player touches it, divides the player's NormalTower shootDelay by
 * firerate_multiplier for duration seconds and then multiplies it back; the pickup hides itself at
 * once.
 */
using UnityEngine;

public class firerate : MonoBehaviour
{
    public float firerate_multiplier = 10;
    public float duration = 2f;

    private NormalTower nt;
    

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Player") { 

            nt = coll.gameObject.GetComponentInChildren<NormalTower>();
            // For example, 2 s with a multiplier of 10 becomes 0.2 s, and Reset restores 2 s.
            nt.shootDelay = nt.shootDelay/this.firerate_multiplier;
            Invoke("Reset", this.duration);
            
            gameObject.SetActive(false);
            
        }
    }

    private void Reset()
    {
        nt.shootDelay = nt.shootDelay * this.firerate_multiplier;
    }

}
