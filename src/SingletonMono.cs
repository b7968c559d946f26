/*
 * Lazy per-type singleton for scene components. The first read of instance finds an existing T in
 * the scene or creates a new object carrying T, placing it under Main when Main exists. The result
 * is then cached for later reads.
 */
using UnityEngine;

/// <summary>
/// Scene singleton: finds the scene's T, or creates one under Main.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance = null;
    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;

                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
                    if (GameObject.Find("Main") != null)
                    {
                        m_Instance.transform.parent = GameObject.Find("Main").transform;
                    }
                }
            }
            return m_Instance;
        }
    }

    protected virtual void Start()
    {
    }
}
