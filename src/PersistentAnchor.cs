using UnityEngine;

/// <summary>
/// One root object kept across scene loads, made on the first call; things that must outlive a
/// scene are parented to it.
/// </summary>
public static class PersistentAnchor
{
	private static Transform anchor;

	public static Transform Get()
	{
		if (!anchor)
		{
			GameObject go = new GameObject("PersistentAnchor");
			Object.DontDestroyOnLoad(go);
			anchor = go.transform;
		}
		return anchor;
	}
}
