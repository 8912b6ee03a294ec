using UnityEngine;

/// <summary>
/// A component of which one stands in the scene, reached through Instance once the engine woke it.
/// </summary>
public class zfMonoBehaviourSingleton<T> : MonoBehaviour where T : zfMonoBehaviourSingleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
