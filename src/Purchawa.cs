/*
 * Enemy that fires its PlayerIsNear animation trigger once each time the player comes within 2
 * units, re-arming only after the player moves away. CheckIfPurchawaAttacked then damages the
 * player by purchawaPower, but only if the player is still within 2 units.
 */
using UnityEngine;

public class Purchawa : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    private bool _reportedPlayerNear = false;

    [SerializeField]
    private float purchawaPower = 10f;

    // Update is called once per frame
    void Update()
    {
        float targetDistance = Vector3.Distance(gameObject.transform.position, PlayerController.instance.transform.position);

        if (targetDistance < 2f)
        {
            if (!_reportedPlayerNear)
            {
                animator.SetTrigger("PlayerIsNear");
                _reportedPlayerNear = true;
            }
        }
        else
        {
            _reportedPlayerNear = false;
        }
    }

    public void CheckIfPurchawaAttacked()
    {
        float targetDistance = Vector3.Distance(gameObject.transform.position, PlayerController.instance.transform.position);

        if (targetDistance < 2f)
        {
            // Going through the health property also updates the HP bar and hit effects; the power
            // is truncated to an int.
            PlayerController.instance.GetComponent<gethit>().health -= (int)purchawaPower;
        }
    }
}
