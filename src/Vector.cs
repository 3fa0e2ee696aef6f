/*
 * List subclass with Vector-style method names that forward to the matching List operations.
 */
using System.Collections.Generic;

public class Vector<T> : List<T>
{
	public Vector()
	{
	}

	public void addElement(T obj)
	{
		Add(obj);
	}

	public void removeAllElements()
	{
		Clear();
	}

	public int size()
	{
		return Count;
	}

	public T elementAt(int idx)
	{
		return this[idx];
	}

	public void removeElementAt(int idx)
	{
		// Negative indices are silently ignored, while indices at or beyond Count still throw from
		// RemoveAt.
		if (idx >= 0)
		{
			RemoveAt(idx);
		}
	}

	public void removeElement(T obj)
	{
		Remove(obj);
	}

	/// <summary>
	/// Returns default(T), which is null for reference types, on an empty list instead of throwing.
	/// </summary>
	public T lastElement()
	{
		if (Count > 0)
		{
			return this[Count - 1];
		}
		return default(T);
	}
}
