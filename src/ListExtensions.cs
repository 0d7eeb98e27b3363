/*
 * List helpers that remove and return an item by index or at random, and print a list inside
 * square brackets.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
	public static T Pop<T>( this List<T> list, int index )
	{
		// An index at or past Count returns default(T) and leaves the list unchanged.
		if( list.Count<=index )	return default(T);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}

	public static T PopRandom<T>( this List<T> list )
	{
		if( list.Count==0 )	return default(T);
		// Range(0,Count) excludes Count, so the index it yields is in range.
		return list.Pop( UnityEngine.Random.Range(0,list.Count) );
	}

	public static string ToPrintableString<T>( this List<T> list )
	{
		if( list.Count>0 )
		{
			StringBuilder builder = new StringBuilder();
			builder.Append('[').Append(list[0]);
			for( int i=1;i<list.Count;i++ )
			{
				builder.Append(", ").Append(list[i]);
			}
			builder.Append("]");
			return builder.ToString();
		}
		return "[]";
	}
}
