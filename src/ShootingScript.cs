/*
 * Receives indexed calls: Shoot fires the scene's laser tower for 0 or shield tower for 1, and
 * AnimationFinished unlocks the tower at the given index through TowerController.
 */
using UnityEngine;

public class ShootingScript : MonoBehaviour
{
    public void Shoot(int type)
    {
        if (type == 0) //Laser tower 
        {
            LaserTower laser = FindObjectOfType<LaserTower>();
            laser.Shoot();
        } else if(type == 1)
        {
            ShieldTower shield = FindObjectOfType<ShieldTower>();
            shield.Shoot();
        }
    }

    public void AnimationFinished(int type)
    {
        TowerController.Instance.DeactivateTower(type);
    }

}
