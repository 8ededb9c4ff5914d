/*
 * Drives the in-game UI: tower button fills and colours, the HP text and bar, and the pause,
 * restart, quit and death popups. Most of these pause or resume play through Time.timeScale. A
 * lazily found static Instance lets other scripts reach it.
 */
using UnityEngine;
using UnityEngine.UI;




public class UIManager : MonoBehaviour
{
    private static UIManager _instance;
    [SerializeField]
    private Image[] _btnProgress;
    [SerializeField]
    private Text _hpValue;
    [SerializeField]
    private Image _hpBar;
    public GameObject menu;
    public GameObject playerIsDeadPopup;

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIManager>();
            }

            return _instance;
        }
    }

    public void Start()
    {
        Time.timeScale = 1.0f;
    }

    public void SetTowerCooldown(int tower, float progress)
    {
        // The tower index addresses _btnProgress directly, and the fill expects 0 to 1.
        _btnProgress[tower].fillAmount = progress;
    }

    public void ChangeTowerUsability(int tower, bool usability)
    {
        _btnProgress[tower].color = usability ? Color.white : Color.gray;
    }

    public void PerformCaptainAttack()
    {
    }

    public void SetHP(float percentage)
    {
        _hpValue.text = percentage.ToString();
        // The percentage runs 0 to 100, e.g. 45 fills the bar to 0.45.
        _hpBar.fillAmount = percentage / 100;
        // The checks run from high to low thresholds without else, so the last match wins: 50 ends
        // yellow, 20 ends red, and values of 101 or more keep the old colour.
        if (percentage < 101)
        {
            _hpBar.color = Color.green;
        }
        if (percentage < 70)
        {
            _hpBar.color = Color.yellow;
        }
        if (percentage < 30)
        {
            _hpBar.color = Color.red;
        }

        if(percentage <= 0)
        {
            PlayerIsDead();
        }
    }

    public void Restart()
    {
        // Reloads the current scene, then restores timeScale, which a pause or death popup may
        // have set to 0.
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1.0f;
    }

    public void Quit()
    {
        Application.Quit();
    }
    public void Return()
    {
        Time.timeScale=1.0f;
        menu.SetActive(false);
    }
    public void Pause()
    {
        menu.SetActive(true);
        // A timeScale of 0 stops deltaTime-driven movement and WaitForSeconds coroutines until
        // Return sets it back.
        Time.timeScale=0;
    }

    public void PlayerIsDead()
    {
        playerIsDeadPopup.SetActive(true);
        Time.timeScale = 0;
    }
}
