/*
 * Turns a bool into display text or a 0/1 int; StringBuilderExtensions appends that int for bool
 * collections.
 */
using UnityEngine;

public static class BoolExtensions
{
	public static string ToYesNoString( this bool boolean )
	{
		return boolean ? "YES" : "NO";
	}
	public static string ToBitString( this bool boolean )
	{
		return boolean ? "1" : "0";
	}
	public static int ToBit( this bool boolean )
	{
		return boolean ? 1 : 0;
	}
}
