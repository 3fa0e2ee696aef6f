using UnityEngine;
using System.IO;
using System.Text;

public class MyUtil {
    public static void assert(bool flag) {
        if (!flag)
        {
            Debug.Break();
        }
    }

    public static StreamReader getReader(string url) {
        TextAsset t = (TextAsset)Resources.Load(url);

        StreamReader sr = new StreamReader(new MemoryStream(t.bytes),System.Text.Encoding.UTF8);
        return sr;
    }
}
