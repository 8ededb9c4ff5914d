/*
 * Marks this object to survive scene loads only when it has no parent, since the loop's check
 * always finds this very component.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    protected virtual void Awake()
    {
        Transform rootParentOfTransform = this.transform.parent;
        while(rootParentOfTransform)
        {
            if(gameObject.GetComponent<DontDestroyOnLoad>())
            return;

            rootParentOfTransform = rootParentOfTransform.parent;
                
        }
        DontDestroyOnLoad(gameObject);
    }
}
