using UnityEngine;

public class BossFire : MonoBehaviour
{
    public GameObject bullet;
    public float cooldown = 2f;
    private float time;
    private float nextime;
    private GameObject target;
    private Bounce bnc;
    // Start is called before the first frame update
    void Start()
    {
        time = Time.time;
        nextime = time + cooldown;
        target = GameObject.FindGameObjectWithTag("Player");
        bnc = target.GetComponent<Bounce>();
    }

    // Update is called once per frame
    void Update()
    {
        // Starts from Time.time and adds scaled deltaTime, so a timeScale of 0 stops volleys.
        time += Time.deltaTime;
        if (time >= nextime)
        {
            TripleShot(target.transform.position);
            nextime = time + cooldown;
        }
    }

    void TripleShot(Vector3 pos) 
    {
        // Side aims rotate the target position ±30° about the z axis through the boss.
        Vector3 pos2 = transform.position + Quaternion.AngleAxis(30, Vector3.forward) * (pos - transform.position);
        Vector3 pos3 = transform.position + Quaternion.AngleAxis(-30, Vector3.forward) * (pos - transform.position);
        Fire(pos);
        Fire(pos2);
        Fire(pos3);
    }

    void Fire(Vector3 pos)
    {
        GameObject tempBullet = Instantiate(bullet, transform.position, transform.rotation);

        // The speeds take the raw offset, a target 4 units right gives xspeed 4; Bounce.Start
        // scales it to the bullet's velocity.
        Vector2 dir = (Vector2)pos - (Vector2)transform.position;

        // Atan2 measures from +x, so dir (1,0) gives 0° and rot 90°.
        float rotation = (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg) + 90;
        Quaternion rot = Quaternion.AngleAxis(rotation, Vector3.forward);
        tempBullet.transform.rotation = rot;

        tempBullet.GetComponent<Bounce>().xspeed = dir.x;
        tempBullet.GetComponent<Bounce>().yspeed = dir.y;
        tempBullet.GetComponent<Bounce>().randomize_direction = false;
        tempBullet.GetComponent<Bounce>().randomize_speed = false;
    }
}
