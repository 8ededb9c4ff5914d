using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Loads the scene named "Level1", which must be in the build settings.
        _startGame.onClick.AddListener(() => {
            SceneManager.LoadScene("Level1");
        });
    }
    [SerializeField]
    private Button _startGame;
    
}
