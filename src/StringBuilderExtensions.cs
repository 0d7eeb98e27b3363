/*
 * Appends collections and separated item lists to a StringBuilder, removes its last character and
 * clears it; each method returns the builder for chaining.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public static class StringBuilderExtensions
{
	public static StringBuilder AppendCollection( this StringBuilder builder, IEnumerable<bool> collection )
	{
		foreach( bool obj in collection )
		{
			// Bools are appended as 1 or 0, so {true,false,true} gives "101".
			builder.Append( obj.ToBit() );
		}
		return builder;
	}

	public static StringBuilder AppendCollection<T>( this StringBuilder builder, IEnumerable<T> collection )
	{
		foreach( T obj in collection )
		{
			builder.Append( obj );
		}
		return builder;
	}

	public static StringBuilder AppendCollection<T>( this StringBuilder builder, IEnumerable<T> collection, char separator )
	{
		foreach( T obj in collection )
		{
			// Each item gets a trailing separator; if a new enumerator finds any item, the final
			// separator is removed, so [1,2] gives "1,2".
			builder.Append( obj ).Append(separator);
		}
		if( collection.GetEnumerator().MoveNext() )
		{
			RemoveLast(builder);
		}
		return builder;
	}

	public static StringBuilder RemoveLast( this StringBuilder builder )
	{
		if( builder.Length>0 )
		{
			builder.Remove(builder.Length-1,1);
		}
		return builder;
	}

	public static StringBuilder AppendMany<T>( this StringBuilder builder, char separator, params T[] items )
	{
		// Separators go only between items: ('-', 1, 2, 3) appends "1-2-3", and no items appends
		// nothing.
		if( items.Length>0 )
		{
			builder.Append( items[0] );
			if( items.Length>1 )
			{
				for( int i=1; i<items.Length; i++ )
				{
					builder.Append(separator).Append( items[i] );
				}
			}
		}
		return builder;
	}

	public static StringBuilder Clear( this StringBuilder builder )
	{
		return builder.Remove( 0, builder.Length );
	}
}
