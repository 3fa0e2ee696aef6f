using UnityEngine;
using System.Collections.Generic;

public class StringTokenizer
{
	List<string> tokens = new List<string>();
	int index = 0;

	/// <summary>
	/// Every character of delim is a separator; tokens that are empty or whitespace-only are
	/// dropped.
	/// </summary>
	public StringTokenizer(string target, string delim)
	{
		string[] parts = target.Split(delim.ToCharArray());
		foreach (string str in parts)
		{
			if (str.Trim().Length > 0)
			{
				tokens.Add(str);				
			}
		}
	}

	public bool hasMoreTokens()
	{
		return index < tokens.Count;
	}

	/// <summary>
	/// Throws once hasMoreTokens is false.
	/// </summary>
	public string nextToken()
	{
		return tokens[index++];
	}
}
