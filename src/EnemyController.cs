/*
 * Drives an enemy's animator and health bar: Start plays the trigger named by its type, damage
 * updates the bar, and death reports the kill.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private GameObject canvas;
    [SerializeField] private Image _hpBar;
    [SerializeField] private string _enemyType;

    void Start()
    {
        SetEnemyAnim();
    }

    public void EnemyIsDead()
    {
        _animator.SetBool("EnemyIsDead", true);
        Debug.Log("enemy is dead");
        Singleton<LevelChecker>.instance.EnemyKilled();
        Destroy(GetComponent<Collider2D>());
        // Removes only this component after 0.01 s; the GameObject and its dead animation stay.
        Destroy(this, .01f);
    }

    public void EnemyGotDamage(float HP)
    {
        _animator.SetTrigger("EnemyGotDamage");
        _hpBar.fillAmount = HP;
    }

    public void SetEnemyAnim()
    {
        _animator.SetTrigger(_enemyType);
    }

}
