/*
 * Gives each MonoBehaviour type T one shared instance, looked up lazily under a lock. An existing
 * scene object is reused. If there is none, a hidden GameObject is created to carry a new T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    static object _lock = new object();

    static T _instance;

    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // When several T objects exist, this call returns null.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return null;
                    }

                    if (_instance == null)
                    {
                        GameObject singletonGO = new GameObject();
                        singletonGO.hideFlags = HideFlags.HideInHierarchy;
                        _instance = singletonGO.AddComponent<T>();
                        singletonGO.name = "(singleton) " + typeof(T).ToString();
                    }
                }
                return _instance;
            }
        }
    }

}
