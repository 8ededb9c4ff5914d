/*
 * Base for components that keep one instance: Awake destroys an earlier instance's GameObject and
 * makes this the static instance, and OnDestroy clears it only if it still points here.
 */
using UnityEngine;

public abstract class Singleton<T> : DontDestroyOnLoad where T : Singleton<T>
{
    public static T instance;

    protected override void Awake()
    {
        instance = (InstanceCheck(instance)) as T;
    }

    protected Singleton<T> InstanceCheck(Singleton<T> instanceCheck)
    {
        if (instanceCheck != null && instanceCheck != this)
        {
            DestroyImmediate(instanceCheck.gameObject);
        }
        return this;
    }

    protected virtual void OnDestroy()
    {
        if(instance == this)
        {
            instance = null;
        }
    }
}
