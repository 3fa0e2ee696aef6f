/*
 * Splits a delimited string into typed arrays: each method tokenizes with StringTokenizer,
 * collects the tokens in a Vector, then copies them into an array of strings, decimal ints,
 * hexadecimal ints or floats.
 */
using UnityEngine;

public class StringUtil {
    public static string[] getStrings(string strings, string delim)
    {
        StringTokenizer st = new StringTokenizer(strings, delim);
        Vector<string> v = new Vector<string>();
        while (st.hasMoreTokens())
        {
            v.addElement(st.nextToken());
        }

        // Sizing the array from the collected count means input with no tokens gives an empty
        // array.
        string[] data = new string[v.size()];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = v.elementAt(i);
        }

        return data;
    }

    public static int[] getInts(string strings, string delim)
    {
        StringTokenizer st = new StringTokenizer(strings, delim);
        Vector<string> v = new Vector<string>();
        while (st.hasMoreTokens())
        {
            v.addElement(st.nextToken());
        }

        int[] data = new int[v.size()];
        for (int i = 0; i < data.Length; i++)
        {
            // Convert.ToInt32 throws a FormatException on a non-integer token such as "1.5".
            data[i] = System.Convert.ToInt32(v.elementAt(i));
        }

        return data;
    }

    public static int[] get16Ints(string strings, string delim)
    {
        StringTokenizer st = new StringTokenizer(strings, delim);
        Vector<string> v = new Vector<string>();
        while (st.hasMoreTokens())
        {
            v.addElement(st.nextToken());
        }

        int[] data = new int[v.size()];
        for (int i = 0; i < data.Length; i++)
        {
            // Parses in base 16: token "1F" becomes 31 and "ff" becomes 255.
            data[i] = System.Convert.ToInt32(v.elementAt(i), 16);
        }

        return data;
    }

    public static float[] getfloats(string strings, string delim)
    {
        StringTokenizer st = new StringTokenizer(strings, delim);
        Vector<string> v = new Vector<string>();
        while (st.hasMoreTokens())
        {
            v.addElement(st.nextToken());
        }

        float[] data = new float[v.size()];
        for (int i = 0; i < data.Length; i++)
        {
            // Parsed with the current culture's number format, so the accepted decimal separator
            // depends on the machine.
            data[i] = (float)System.Convert.ToDouble(v.elementAt(i));
        }

        return data;
    }
}
