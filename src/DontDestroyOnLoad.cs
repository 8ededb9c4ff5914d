using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    protected virtual void Awake()
    {
        Transform rootPArentOftransform = this.transform.parent;
        while(rootPArentOftransform)
        {
            if(gameObject.GetComponent<DontDestroyOnLoad>())
            return;

            rootPArentOftransform = rootPArentOftransform.parent;
                
        }
        // Only root objects get here, and Unity keeps only roots across loads.
        DontDestroyOnLoad(gameObject);
    }
}
