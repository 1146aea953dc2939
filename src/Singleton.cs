// Base for managers reached through a static Instance, set when the component wakes.
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        // The last one to wake wins, like the managers' own instance fields.
        Instance = (T)this;
    }
}
