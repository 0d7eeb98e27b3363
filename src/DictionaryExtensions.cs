/*
 * Walks nested string-keyed dictionaries along a backslash-separated path and returns the leaf
 * cast to T.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class DictionaryExtensions
{
	public static T GetFromPath<T>( this Dictionary<string, object> dict, string path )
	{
		string[] keys = path.Split('\\');
		
		object obj;
		Dictionary<string, object> current = dict;
		// Every segment but the last must lead to a Dictionary<string, object>; "a\\b\\c" descends
		// through a and b, then reads c, and a missing key throws from the indexer.
		for( int i=0; i<keys.Length-1; ++i )
		{

			obj = current[keys[i]];
			if( obj is Dictionary<string, object> )
			{
				current = current[keys[i]] as Dictionary<string, object>;
			}
			else
			{
				throw new Exception( "Invalid dictionary path specified" );
			}
		}
		obj = current[keys[keys.Length-1]];
		if( obj is T )
		{
			return (T)obj;
		}
		else
		{
			throw new Exception( "Requested field not found in the dictionary" );
		}
	}
}
