/*
 * Tower that fires repeatedly while active. Shoot starts a single coroutine, restarting it if one
 * exists, which waits shootDelay seconds and then spawns a bullet at the tower with its rotation
 * turned 180 degrees about z and launches it along the tower's up axis at _bulletVelocity.
 * Deactivate stops that coroutine, and the loop also ends by itself once IsActive turns false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates a tower that shoots constantly
/// </summary>
class NormalTower : Tower
{
    [SerializeField]
    public float shootDelay = 2f;

    private Coroutine shootingCoroutine;

    public override void Deactivate()
    {
        base.Deactivate();
        if (shootingCoroutine != null)
            StopCoroutine(shootingCoroutine);
    }

    public override void Shoot()
    {
        Debug.Log("Shoot in tower " + gameObject.name);
        if (IsActive)
        {
            if (shootingCoroutine == null)
            {
                shootingCoroutine = StartCoroutine(WaitForShoot());
            }
            else
            {
                // Restarting rather than keeping the running coroutine resets the delay and leaves
                // just one firing loop.
                StopCoroutine(shootingCoroutine);
                shootingCoroutine = StartCoroutine(WaitForShoot());
            }
        }
    }

    IEnumerator WaitForShoot()
    {
        while (IsActive)
        {
            yield return new WaitForSeconds(shootDelay);

            // Checked again after the wait because the tower may have been deactivated during the
            // delay.
            if (IsActive)
            {
                GameObject go = Instantiate(_bulletPrefab, null, true);

                go.transform.position = transform.position;

                Quaternion rotation = transform.rotation;
                // For example, a tower at z = 30 gives the bullet a rotation of z = 210.
                float zAngle = rotation.eulerAngles.z + 180;
                rotation = Quaternion.Euler(0, 0, zAngle);
                go.transform.rotation = rotation;

                Bounce bounce = go.GetComponent<Bounce>();
                bounce.SetSpeed(transform.up, _bulletVelocity);
            }
        }
        StopCoroutine(shootingCoroutine);
        yield return null;
    }


}
