/*
 * Holds an RGB color as three bytes plus a matching Unity Color built by either constructor;
 * static fields offer preset colors.
 */
using UnityEngine;

public class MyColor
{

#region Fields

	public static MyColor red = new MyColor(0xff0000);
	public static MyColor green = new MyColor(0x00ff00);
	public static MyColor orange = new MyColor(0xff5500);
	public static MyColor white = new MyColor(0xffffff);
	public static MyColor black = new MyColor(0x000000);
	public static MyColor gray = new MyColor(0x555555);
	public static MyColor yellow = new MyColor(0xffff00);

	private byte r, g, b;
	public Color unityColor;

#endregion

#region Construct

	public MyColor(int argb)
	{
		// Only the low 24 bits are read and any alpha byte is ignored, e.g. 0xff5500 gives r 255,
		// g 85, b 0.
		r = (byte)(argb >> 16 & 0xff);
		g = (byte)(argb >> 8 & 0xff);
		b = (byte)(argb & 0xff);
		unityColor = new Color(r / 255f, g / 255f, b / 255f);
	}

	public MyColor(int r, int g, int b)
	{
		// The byte casts keep only the low 8 bits, so 256 becomes 0 instead of clamping to 255.
		this.r = (byte)r;
		this.g = (byte)g;
		this.b = (byte)b;
		unityColor = new Color(this.r / 255f, this.g / 255f, this.b / 255f);
	}

#endregion

#region Public

	public MyColor darker()
	{
		return this;
	}

	public int getRGB()
	{
		// Repacks the bytes with alpha forced to 0xff, so red yields the bit pattern 0xffff0000.
		return (int)(0xff000000 | r << 16 | g << 8 | b);
	}

#endregion

}
