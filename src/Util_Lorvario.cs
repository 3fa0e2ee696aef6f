/*
 * Nullable lets instances of its subclasses be tested as bool, true when non-null. ResourceManager
 * wraps Resources.Load and instantiates the loaded prefab.
 */
using UnityEngine;

public class Nullable
{

   public static implicit operator bool(Nullable o)
    {
        return o == null ? false : true;
    }

}

//리소스 매니징 (번들화 했을시에 사용할 함수)
public class ResourceManager
{
    public static bool isReady = true;
    public static bool IsReady()
    {
        return isReady;
    }
    public static Object Load(string path, System.Type type = null)
    {
        return type == null ? Resources.Load(path) : Resources.Load(path, type);
    }

    public static GameObject Instantiate(string path, bool fromBundle, System.Type type = null)
    {
        // A path that loads nothing returns null; otherwise the asset is cast to GameObject, so it
        // must be a GameObject prefab.
        Object prefab = Load(path, type);
        if (prefab == null)
        {
            return null;
        }
        else
        {
            return (GameObject)GameObject.Instantiate(prefab);
        }
    }
}
