/*
 * Laser tower: firing recoils the parent Bounce away from the shot, spawns a bullet turned 180
 * degrees about z and sends it along the tower's up axis at _bulletVelocity, then counts a
 * cooldown down in 0.1 s steps. The lock flag set here stays set after the cooldown until Unlock
 * runs, which TowerController.DeactivateTower calls and which also returns selection to tower 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserTower : Tower
{

    [SerializeField]
    private float _cooldownDuration = 4;

    private bool _isLocked = false;
    private float _currentCooldown;

    public override bool IsLocked()
    {
        return _isLocked;
    }

    public override void Lock()
    {
        base.Lock();
        _isLocked = true;
    }

    public override void Unlock()
    {
        _isLocked = false;
        TowerController.Instance.TowerSelected(0);
    }

    public override void Shoot()
    {
        StartCoroutine(StartCooldown());
    }

    IEnumerator StartCooldown()
    {
        _isLocked = true;
        _currentCooldown = _cooldownDuration;
        // Recoil negates the vector it gets, so passing up pushes the player opposite to the shot.
        gameObject.GetComponentInParent<Bounce>().Recoil(transform.up);

        GameObject go = Instantiate(_bulletPrefab, null, true);
        go.transform.position = transform.position;
        // Only the sprite is flipped; the bullet's velocity below still follows transform.up.
        go.transform.rotation = transform.rotation * Quaternion.AngleAxis(180f, Vector3.forward);
        Bounce bounce = go.GetComponent<Bounce>();

        bounce.SetSpeed(transform.up, _bulletVelocity);
        while (_currentCooldown > 0)
        {
            yield return new WaitForSeconds(0.1f);
            _currentCooldown -= 0.1f;
        }
        yield return null;
    }

    public override float GetCooldownProgress()
    {
        return Mathf.Abs((_currentCooldown / _cooldownDuration) - 1);
    }
}
