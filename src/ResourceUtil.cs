/*
 * Wrappers over Resources.Load and Object.Instantiate for spawning assets by resource path, plus a
 * helper that builds a GameObject's hierarchy path.
 */
using UnityEngine;

public class ResourceUtil {
    public static GameObject Instantiate(string path) {
        return (GameObject) UnityEngine.Object.Instantiate(Load(path));
    }

    public static GameObject Instantiate(string path, Vector3 pos, Quaternion quart) {
        return (GameObject)UnityEngine.Object.Instantiate(Load(path),pos,quart);
    }

    public static UnityEngine.Object Load(string path) {
        return Resources.Load(path);
    }

    public static GameObject LoadPrefab(string path) {
        Debug.Log("LoadPrefab: " + path );
        return (GameObject)Resources.Load(path);
    }

    public static string getGameObjectPath(GameObject go) {
        string path = "/" +go.name;
        // Walks up to the root, prepending each name: child C under B under A gives /A/B/C.
        while( go.transform.parent!=null ) {
            go = go.transform.parent.gameObject;
            path = "/" + go.name+path;
        }
        return path;
    }
}
