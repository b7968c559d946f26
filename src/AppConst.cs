/*
 * Static helpers that give the system language and instantiate a prefab under a parent transform.
 */
using UnityEngine;

public class AppConst
{
    public static SystemLanguage CurLanguage
    {
        get
        {
            return Application.systemLanguage;
        }
    }

    /// <summary>
    /// Instantiates the prefab under parent.
    /// </summary>
    public static GameObject CreateObject(Transform parent, GameObject prefab)
    {
        return Object.Instantiate(prefab, parent);
    }
}
