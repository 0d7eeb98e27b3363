/*
 * Sets a material's color alpha, or sets RGB to one gray level; Color is a struct, so each method
 * copies it, edits it and reassigns it, swallowing any exception.
 */
using UnityEngine;

public static class MaterialExtensions
{
	public static void SetAlpha( this Material material, float newAlpha )
	{
		try
		{
			Color color = material.color;
			color.a = newAlpha;
			material.color = color;
		}
		catch{}
	}

	public static void SetGray( this Material material, float grayScale )
	{
		try
		{
			Color color = material.color;
			color.r = grayScale;
			color.g = grayScale;
			color.b = grayScale;
			material.color = color;
		}
		catch{}
	}
}
