/*
 * Debug assertion and text-resource reading helpers.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class MyUtil {
    public static void assert(bool condition) {
        if (!condition)
        {
            // On failure pauses the editor instead of throwing.
            Debug.Break();
        }
    }

    public static StreamReader getReader(string url) {
        TextAsset textAsset = (TextAsset)Resources.Load(url);

        // Decodes the asset's bytes as UTF-8.
        return new StreamReader(new MemoryStream(textAsset.bytes),System.Text.Encoding.UTF8);
    }
}
