/*
 * Empty class with only a no-argument constructor and no data.
 */
using UnityEngine;

public class Image
{
	public Image()
	{

	}
}
