/*
 * Toggles a GameObject off and back on, and fetches a component, adding one only when none is
 * found.
 */
using UnityEngine;

public static class GameobjectExtensions
{
	public static void ForceRefresh( this GameObject go )
	{
		go.SetActive(false);
		go.SetActive(true);
	}

	public static T GetOrAddComponent<T>( this GameObject go ) where T : Component
	{
		T component = go.GetComponent<T>();
		if( component )	return component;
		return go.AddComponent<T>();
	}
}
