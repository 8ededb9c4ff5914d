/*
 * Shield tower: Shoot locks the tower and spawns the shield prefab as a child, turned with the
 * tower and placed 1.5 units along its up axis. The shield gets HP as its health and is destroyed
 * after duration seconds. A separate cooldown, counted down in 0.1 s steps, then unlocks the tower
 * and returns selection to tower 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class ShieldTower : Tower
{
    public float duration = 3;
    public int HP = 20;

    private GameObject shield;

    [SerializeField]
    private float _cooldownDuration = 3;
    private bool _isLocked = false;
    private float _currentCooldown;

    public override bool IsLocked()
    {
        return _isLocked;
    }

    public override void Shoot()
    {
        _isLocked = true;
        _currentCooldown = _cooldownDuration;
        Debug.Log("test");
        Vector3 pos = transform.position + transform.up * 0.5f;

        shield = Instantiate(_bulletPrefab, pos, Quaternion.identity);
        // Parenting makes the shield follow the tower's movement and rotation afterwards.
        shield.transform.parent = gameObject.transform;
        shield.transform.rotation = gameObject.transform.rotation;
        
        // The rotation was just copied from the tower, so this adds 1 unit along the same up axis
        // as the earlier 0.5.
        shield.transform.position = shield.transform.position + shield.transform.up * 1f;
        // Overrides the prefab's starting health with this tower's HP.
        shield.GetComponent<gethit>().health = HP;

        // Removal is timed separately from the cooldown, so with the defaults the shield lasts 3 s
        // while the lock runs its own 3 s.
        Invoke("Die", duration);

        StartCoroutine(StartCooldown());
    }
    IEnumerator StartCooldown()
    {

        while(_currentCooldown > 0)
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
        // Same 0-to-1 progress as the other towers, e.g. 1.5 s left of 3 s gives 0.5.
        return Mathf.Abs((_currentCooldown / _cooldownDuration) - 1);
    }

    void Die()
    {
        Destroy(this.shield);
    }



}
