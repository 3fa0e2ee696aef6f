/*
 * Accumulates appended strings by concatenation; ToString returns all text so far.
 */
using UnityEngine;

public class StringBuffer
{
	string buff = string.Empty;
	
	public StringBuffer()
	{
	}
	
	public void append(string str)
	{
		buff += str;
	}
	
	public override string ToString()
	{
		return buff;
	}
	
}
