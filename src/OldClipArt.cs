/*
 * Holds alignment constants and polygon helpers. copyPointBuffer packs parallel x and y arrays
 * into a Point array. getRotatedPolygon turns per-vertex angle and distance tables into rotated,
 * scaled and optionally flipped screen coordinates. The box-drawing and drawRotatedPolygon bodies
 * are empty, and drawStoryBox returns 0.
 */
using System;
using UnityEngine;

public class OldClipArt
{
	public const int LEFT = 4;
	public const int CENTER = 5;
	public const int RIGHT = 6;

	public static void drawRoundBox(Graphics g, MyColor bg,
									MyColor bd, int border, int rr)
	{

	}
	
	public static void drawGaugeBox(Graphics g, MyColor bg, MyColor fg1,
									MyColor fg2, MyColor bd, int up1,
									int up2, int down, int cell, int gap)
	{

	}

	public static void drawStringBox(Graphics g, string msg, int align,
									MyColor bg, MyColor fg, MyColor bd)
	{

	}

	public static void drawStringBox(Graphics g, string msg, int align,
									MyColor bg, MyColor fg, MyColor bd,
									MyColor caret)
	{
		
	}

	public static void drawStringBox(int border, Graphics g, string msg, int align,
			MyColor bg, MyColor fg, MyColor bd, MyColor caret)
	{

	}

	public static void drawToolTipBox(Graphics g, string msg, int align, MyColor bg,
									MyColor fg, MyColor bd, int x, int y)
	{

	}
	
	public static int drawStoryBox(Graphics g, string msg, int align, MyColor bg,
									MyColor fg, MyColor bd, int startPoint, int gap)
	{
		return 0;
	}

	/// <summary>
	/// ref lets a resized array reach the caller; ys must be at least as long as xs.
	/// </summary>
	public static void copyPointBuffer(ref Point[] tps, int[] xs, int[] ys)
	{
		if(tps.Length != xs.Length)
			tps = new Point[xs.Length];

		for(int i = 0; i < xs.Length; i++)
		{
			tps[i].X = xs[i];
			tps[i].Y = ys[i];
		}
	}

	public static void drawRotatedPolygon(Graphics g, int[] x, int[] y,
		int cx, int cy, float radian, 
		MyColor fill, MyColor stroke, 
		float scale, 
		Point[] ps)
	{

	}

	/// <summary>
	/// rads and dists hold each vertex's angle and distance from the centre; of xs only the sign is
	/// used, except at 0. Example: rads 0, dists 10, scale 2, radian 0 and centre (100,50), with no
	/// flips, give (120,50) for a positive xs and (80,50) for a negative one.
	/// </summary>
	public static void getRotatedPolygon(float[] rads, float[] dists,
		int[] xs, int[] ys,
		int[] txs, int[] tys,
		int cx, int cy, float radian, float scale,
		bool hFlip, bool vFlip)
	{
		int length = Math.Min(xs.Length, ys.Length);
		
		for(int i = 0; i < length; i++)
		{
			float r = rads[i] + radian;
			float d = dists[i] * scale;

			
			// Points on the axis keep their raw y offset and are neither rotated nor scaled.
			if(xs[i] == 0)
			{
				txs[i] = cx;
				tys[i] = cy + ys[i];
			}
			else if(xs[i] > 0)
			{
				if(vFlip)
					tys[i] = (int)(cy + Math.Sin(r) * d);
				else
					tys[i] = (int)(cy - Math.Sin(r) * d);
				
				if(hFlip)
					txs[i] = (int)(cx - Math.Cos(r) * d);
				else
					txs[i] = (int)(cx + Math.Cos(r) * d);
			}
			else if(xs[i] < 0)
			{
				if(vFlip)
					tys[i] = (int)(cy - Math.Sin(r) * d);
				else
					tys[i] = (int)(cy + Math.Sin(r) * d);
				
				if(hFlip)
					txs[i] = (int)(cx + Math.Cos(r) * d);
				else
					txs[i] = (int)(cx - Math.Cos(r) * d);
			}
		}
	}
}
