/*
 * Base for the player's towers: Activate marks the tower active and then fires it, while
 * Deactivate stops any pending rotation wait and marks it inactive. By default a tower never locks
 * and reports full cooldown progress; subclasses override these.
 */
using UnityEngine;

public abstract class Tower : MonoBehaviour
{
    private const float MAX_ANGLE = 2;
    [SerializeField]
    protected GameObject _bulletPrefab;
	[SerializeField]
	protected float _bulletVelocity = 5;

    private Coroutine _waitForRotation;

    protected bool _isWaitingForRotation = false;
    private bool _isActive;

    public bool IsActive
    {
        get { return _isActive; }
        set { _isActive = value; }
    }

    public abstract void Shoot();

    public virtual void Activate()
    {
        IsActive = true;
        // IsActive is set first because NormalTower only starts firing when it is active.
        Shoot();
    }

    public virtual void Deactivate()
    {
        if (_waitForRotation != null)
            StopCoroutine(_waitForRotation);
        IsActive = false;
        _isWaitingForRotation = true;
    }

    public virtual void Lock()
    {

    }

    public virtual void Unlock()
    {

    }

    public virtual bool IsLocked()
    {
        return false;
    }

    public virtual float GetCooldownProgress()
    {
        return 1;
    }

   
}
