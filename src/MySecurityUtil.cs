using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 보안관련 모듈을 관리하는 매니저
/// 
/// MD5 Hash 값을 계산, Base64 Encoding 수행
/// 
/// </summary>
public class MySecurityUtil
{
    //=================================================================
    //Constractor
    //=================================================================
    public MySecurityUtil()
    {

    }
    public static string GetMd5Hash(string input)
    {
        return GetMd5Hash(Encoding.UTF8.GetBytes(input));
    }
    /// <summary>
    /// Returns 32 lowercase hex digits, two per byte of the 16-byte MD5 digest.
    /// </summary>
    public static string GetMd5Hash(byte[] input)
    {
        MD5 md5Hash = MD5.Create();

        // Convert the input string to a byte array and compute the hash. 
        byte[] data = md5Hash.ComputeHash(input);

        // Create a new Stringbuilder to collect the bytes 
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();
        // Loop through each byte of the hashed data  
        // and format each one as a hexadecimal string. 
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string. 
        return sBuilder.ToString();
    }

    public static string EncodeBase64(string input)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(input);
        return EncodeBase64(bytes);
    }

    public static string EncodeBase64(byte[] bytes)
    {
        return System.Convert.ToBase64String(bytes);
    }

    public static string UrlEncode(string text)
    {
        return Uri.EscapeDataString(text);
    }

    /// <summary>
    /// '+' is turned into a space first, because EscapeDataString-style decoding leaves '+'
    /// unchanged.
    /// </summary>
    public static string UrlDecode(string text)
    {
        text = text.Replace("+", " ");
        return Uri.UnescapeDataString(text);
    }

    /// <summary>
    /// Reads two hex digits per char, so input must have even length. Each byte becomes one char
    /// code, e.g. "4142" gives "AB"; multi-byte UTF-8 is not rejoined.
    /// </summary>
    public static string DecodeHex(string str)
    {
        var sb = new StringBuilder(100);
        for (int i = 0; i < str.Length; i+=2)
        {
            string hs = str.Substring(i, 2);
            sb.Append((char)Convert.ToInt32(hs, 16));
        }
        return sb.ToString();
    }
    /// <summary>
    /// Uppercase hex, two digits per byte, unlike the lowercase output of GetMd5Hash.
    /// </summary>
    public static string EncodeHex(byte[] bytes)
    {
        var sb = new StringBuilder(100);
        foreach (byte b in bytes)
        {
            sb.Append(b.ToString("X2"));
        }
        return sb.ToString();
    }

    public static string EncodeHex(string str)
    {
        return EncodeHex(System.Text.Encoding.UTF8.GetBytes(str));
    }
}
