using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour
{
    private GameObject ball1;

    // Start is called before the first frame update
    void Start()
    {
        ball1 = GameObject.Find("Sphere1");

        LeanTween.rotateAround(ball1, Vector3.forward, -90f, 1f);
        // The 1s delay lets the 1s rotation finish; setRepeat(-1) loops forever.
        LeanTween.move(ball1, new Vector3(2f, 0, 7), 1f).setDelay(1f).setRepeat(-1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
