/*
 * Dash tower: firing makes the parent Bounce charge and locks the tower for a cooldown. The
 * cooldown is counted down in 0.1-second steps, after which the tower unlocks and hands selection
 * back to tower 0 through the TowerController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DashTower : Tower
{
    [SerializeField]
    private float _cooldownDuration = 1;

    private bool _isLocked = false;
    private float _currentCooldown;

    public override bool IsLocked()
    {
        return _isLocked;
    }

    public override void Shoot()
    {
        gameObject.GetComponentInParent<Bounce>().Charge(-1f);
        _isLocked = true;

        _currentCooldown = _cooldownDuration;
        StartCoroutine(StartCooldown());
    }

    IEnumerator StartCooldown()
    {
        while (_currentCooldown > 0)
        {
            yield return new WaitForSeconds(0.1f);
            _currentCooldown -= 0.1f;
        }

        _isLocked = false;
        TowerController.Instance.TowerSelected(0);
        yield return null;
    }

    public override float GetCooldownProgress()
    {
        // Progress runs from 0 to 1 as the cooldown drains, e.g. 0.25 s left of 1 s gives |0.25 -
        // 1| = 0.75.
        return Mathf.Abs((_currentCooldown / _cooldownDuration) - 1);
    }
}
