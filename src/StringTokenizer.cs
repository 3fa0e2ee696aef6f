using UnityEngine;
using System.Collections.Generic;

public class StringTokenizer
{
	List<string> tokensizedStrs = new List<string>();
	int index = 0;

	/// <summary>
	/// Every character of token is a separator; tokens that are empty or whitespace-only are
	/// dropped.
	/// </summary>
	public StringTokenizer(string target, string token)
	{
		string[] re = target.Split(token.ToCharArray());
		foreach (string str in re)
		{
			if (str.Trim().Length > 0)
			{
				tokensizedStrs.Add(str);				
			}
		}
	}

	public bool hasMoreTokens()
	{
		return index < tokensizedStrs.Count;
	}

	/// <summary>
	/// Throws once hasMoreTokens is false.
	/// </summary>
	public string nextToken()
	{
		return tokensizedStrs[index++];
	}
}
