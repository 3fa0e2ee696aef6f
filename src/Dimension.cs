/*
 * Mutable width and height pair, set through the constructor.
 */
using UnityEngine;

public class Dimension
{
	public int width;
	public int height;
	
	public Dimension(int width, int height)
	{
		this.width = width;
		this.height = height;
	}
}
