/*
 * Extension helpers for arrays: picking a random element, shuffling in place, and formatting one-
 * or two-dimensional arrays as brace-delimited text.
 */
using UnityEngine;
using System;
using System.Text;


public static class ArrayExtensions
{
//ARRAYS
	public static T GetRandom<T>( this T[] array )
	{
		// An empty array returns default(T) instead of indexing an element that does not exist.
		if( array.Length==0 )	return default(T);
		return array[UnityEngine.Random.Range(0,array.Length)];
	}

	public static T[] Shuffle<T>( this T[] array )
	{
		// Fisher–Yates: each i, from the end down, swaps with a random j in [0,i], since the int
		// Range upper bound is exclusive; the array itself is changed and returned.
		for( int i=array.Length-1;i>0;--i )
		{
			int j = UnityEngine.Random.Range(0,i+1);
			T a = array[i];
			array[i] = array[j];
			array[j] = a;
		}
		return array;
	}

	public static string ToPrintableString<T>( this T[] array )
	{
		if( array.Length>0 )
		{
			StringBuilder builder = new StringBuilder();
			builder.Append('{').Append(array[0]);
			for( int i=1;i<array.Length;i++ )
			{
				builder.Append(", ").Append(array[i]);
			}
			builder.Append("}");
			return builder.ToString();
		}
		return "{}";
	}
	public static string ToPrintableString<T>( this T[][] array )
	{
		if( array.Length>0 )
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("{\n\t").Append(ToPrintableString(array[0]));
			for( int i=1;i<array.Length;i++ )
			{
				builder.Append(",\n\t").Append(ToPrintableString(array[i]));
			}
			builder.Append("\n}");
			return builder.ToString();
		}
		return "{}";
	}
}
