/*
 * Flag and equality tests on enums, compared through their int values, plus int-string formatting.
 */
using System;
using UnityEngine;

public static class EnumerationExtensions
{
	public static bool Has<T>( this Enum type, T value )
	{
		try
		{
			// Both values are unboxed to int, and a value that won't unbox lands in the catch and
			// gives false.
			return (((int)(object)type & (int)(object)value) == (int)(object)value);
		}
		catch
		{
			return false;
		}
	}
	
	public static bool Is<T>( this Enum type, T value )
	{
		try
		{
			return (int)(object)type == (int)(object)value;
		}
		catch
		{
			return false;
		}
	}
	
	public static string ToIntString( this Enum enumeration )
	{
		return Convert.ToInt32(enumeration).ToString();
	}
}
