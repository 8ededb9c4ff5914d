using UnityEngine;

public class bulletscript : MonoBehaviour
{
    public float damage = 10;


    public bool gracetime = true;
    /// <summary>
    /// Bullets do no damage for their first 0.07 s, which keeps them from hitting whoever fired
    /// them as they spawn.
    /// </summary>
    private float gracetimer = 0.07f;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("AllowDamage", gracetimer);
        // Bullets are removed after 5 seconds whether or not they hit anything.
        Invoke("Die", 5f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Die()
    {
        Destroy(this.gameObject);
        
    }

    void AllowDamage()
    {
        this.gracetime = false;
    }
}
