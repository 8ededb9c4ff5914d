using UnityEngine;


public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;
    GameObject icon;
    // Start is called before the first frame update
    void Awake()
    {
        for (int i = 0; i < icons.Length; i++)
        {
            // One Image child is made per sprite, in array order, before any Start runs.
            icon = new GameObject("icon" + i);
            icon.transform.SetParent(this.gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<UnityEngine.UI.Image>();
            icon.GetComponent<UnityEngine.UI.Image>().sprite = icons[i];

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
