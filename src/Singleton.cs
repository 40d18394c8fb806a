using UnityEngine;

/// <summary>
/// Instance is the live object of type T, found among the scene's objects on first use (so a T that
/// does not derive from Singleton is found too) and kept while it lives.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<T>();
            return instance;
        }
    }
}
