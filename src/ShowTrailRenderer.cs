using UnityEngine;

public class ShowTrailRenderer : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
       
    }
}
