using UnityEngine;
using UnityEngine.UI;             //Allows us to use UI.
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/*
 * Add this script to an empty game object so it can be used to count how many
 * objects there are with a set tag. If all objects with that tag are destroyed
 * then you win the level.
 * */
public class LevelChecker : Singleton<LevelChecker>
{
    //Some variables
    private int enemies = -1;
    private int enemyKilled = 0;
    [SerializeField]
    private GameObject finishPopup;
    public GameObject timeText;
    public GameObject currentLevelText;
    public GameObject EndScreen;
    public Button continueButton;

    [SerializeField]
    private Button continueBtn;
    [SerializeField]
    private string nextLevelName;

    private bool end = false;


    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        Time.timeScale = 1f;
        // The denominator subtracts one because build index 0 is taken to be a non-level scene;
        // with 5 scenes in the build, the last level shows as "Level 4/4".
        currentLevelText.GetComponent<Text>().text = "Level " + SceneManager.GetActiveScene().buildIndex + "/" + (SceneManager.sceneCountInBuildSettings-1);
        //Find how many enemies are there in this level
        enemies = GameObject.FindObjectsOfType<EnemyController>().Length;
        Debug.Log(enemies);
    }

    /// <summary>
    /// Update is called once per frame. Shows the result screen once no
    /// enemies are left.
    /// </summary>
    void Update()
    {
        // Counts objects tagged "Enemy" every frame, so a defeated enemy stops counting only once
        // its GameObject is gone, which gethit delays by two seconds.
        if(GameObject.FindGameObjectsWithTag("Enemy").Length <= 0 && !end)
        {
            ShowResultScreen();
            // Set after showing the screen so listeners are added only once per level.
            end = true;
        }
    }

    void ShowResultScreen()
    {
        // Freezing time here stops Update-driven movement and shooting; Contiue and the next
        // scene's Start set it back to 1.
        Time.timeScale = 0f;
        int currentLevel = SceneManager.GetActiveScene().buildIndex;
        // The last scene in the build shows the final popup instead of the level end screen.
        if (currentLevel == SceneManager.sceneCountInBuildSettings - 1)
        {
            finishPopup.SetActive(true);
        }
        else
        {
            EndScreen.SetActive(true);
        }

        GameObject clock = GameObject.Find("Clock");
        if(clock)
        {
            // Elapsed seconds since the clock object started, rounded; e.g. 12.6 s prints as 13.
            timeText.GetComponent<Text>().text = "Boss destroyed in <b>" + Mathf.Round(Time.time - clock.GetComponent<ClockScript>().StartTime).ToString() + "s. </b>";
        }


        continueBtn.onClick.AddListener(()=> {
            SceneManager.LoadScene(nextLevelName);
        });
        continueButton.onClick.AddListener(() => {
            SceneManager.LoadScene(nextLevelName);
        });

        currentLevelText.GetComponent<Text>().text = "Level " + currentLevel + "/" + (SceneManager.sceneCountInBuildSettings-1);

        Debug.Log("Won!");
    }

    public void Contiue()
    {
        Time.timeScale = 1f;
        EndScreen.SetActive(false);
    }

    public void EnemyKilled()
    {
        enemyKilled++;
    }
}
