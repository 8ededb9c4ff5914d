using UnityEngine;
/// <summary>
/// This class describes the curser clicking effect.
/// </summary>
public class Click : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The click marker is removed after a quarter second.
        Invoke("Die", 0.25f);
    }

    void Die()
    {
        Destroy(this.gameObject);
    }
}
