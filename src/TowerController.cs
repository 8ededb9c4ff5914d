using System.Linq;
using UnityEngine;

/// <summary>
/// Switches between the player's towers. Start activates tower 0 and deactivates the rest.
/// TowerSelected moves from the last active tower to the chosen one unless the current tower is
/// locked, and Update repaints each tower button's colour and cooldown fill through UIManager every
/// frame.
/// </summary>
public class TowerController : MonoBehaviour
{
    private static TowerController _instance;
    /// <summary>
    /// Found in the scene on first use and then cached.
    /// </summary>
    public static TowerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TowerController>();
            }
            return _instance;
        }
    }

    [SerializeField]
    Tower[] towers;

    int _lastActiveTower;


    // Start is called before the first frame update
    void Start()
    {
        //We always start by normal shooting :)
        towers[0].Activate();
        for(int i = 1; i < towers.Length; i++)
        {
            towers[i].Deactivate();
        }
    }

    public void TowerSelected(int tower)
    {
        // A locked tower, one still cooling down or, for the laser, waiting for Unlock, blocks
        // every switch, including the switch back to tower 0.
        if(!towers[_lastActiveTower].IsLocked())
        {
            towers[_lastActiveTower].Deactivate();
            if(tower == 0)
            {
                towers[tower].Activate();
            }
            if(tower == 1)
            {
                // Tower 1 is locked rather than activated; nothing here calls its Shoot.
                GameObject.Find("Body").GetComponent<Animator>().SetBool("Laser", true);
                _lastActiveTower = tower;
                towers[tower].Lock();
            }else if(tower == 2)
            {
                towers[tower].Activate();
            }else if(tower == 3)
            {
                // Tower 3 gets neither Activate nor Lock here, only the Shield animator flag.
                GameObject.Find("Body").GetComponent<Animator>().SetBool("Shield", true);
                _lastActiveTower = tower;
            }
            PlayerController.instance.SetRotationTowardsTower(tower);
            // Stored for every index, so the next selection deactivates this tower.
            _lastActiveTower = tower;
            Debug.LogFormat("Tower {0} activated!", tower);
        }
    }

    public void DeactivateTower(int tower)
    {
        towers[tower].Unlock();
    }

    // Update is called once per frame
    void Update()
    {
        int lockedCount = towers.Where(arg => arg.IsLocked()).Count();
        bool lockedPresent = lockedCount > 0;

        // While any tower is locked, every button ends up grey, both the locked one and the
        // unlocked ones; otherwise all are white.
        for(int i = 0; i < towers.Length; i++)
        {
            UIManager.Instance.ChangeTowerUsability(i, !towers[i].IsLocked());
            if(lockedPresent)
            {
                bool locked = towers[i].IsLocked();
                if(!locked)
                {
                    UIManager.Instance.ChangeTowerUsability(i, false);
                }
            }
            // Towers without a cooldown report 1, so their buttons stay full.
            UIManager.Instance.SetTowerCooldown(i, towers[i].GetCooldownProgress());
        }
    }   
}
