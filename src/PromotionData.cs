/*
 * Holds a promotion entry whose color is stored as integer 0–255 channels, which CustomColor
 * converts to and from a Unity Color.
 */
using System;
using UnityEngine;

[Serializable]
public class PromotionData {
	public string appUrl;
	public string imgPath;
	public int index;
	public CustomColor color;
}

[Serializable]
public struct CustomColor {
	public int r;
	public int g;
	public int b;

	public static CustomColor FromColor(Color c)
	{
		// The casts truncate and drop alpha: 0.5 gives 127, and ToColor turns that back into about
		// 0.498.
		return new CustomColor { r = (int)(c.r * 255), g = (int)(c.g * 255), b = (int)(c.b * 255) };
	}

	public static Color ToColor(CustomColor cc)
	{
		return new Color((float)cc.r / 255, (float)cc.g / 255, (float)cc.b / 255);
	}
}
