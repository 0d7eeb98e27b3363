using UnityEngine;


    /// <summary>
    /// This class contains static Spawn functions that are useful for spawning
    /// GameObjects and Components from a prefab or resource.
    /// </summary>
public static class CreationHelper
{



    /// <summary>
    /// Creates a new GameObject with the specified ScriptType component attached.
    /// </summary>
    public static T SpawnScriptInstance<T>(Transform anchor) where T : Component
    {
        // The new object is named after the type's full name and parented to anchor. A null anchor
        // leaves it at the scene root.
        return new GameObject(typeof(T).ToString()) { transform = { parent = anchor } }.AddComponent<T>();
    }


    /// <summary>
    /// Creates the prefab or resource specified by prefabPath under the anchor specified at the position specified using local coordinates.
    /// Position defaults to Vector3.zero
    /// </summary>
    public static GameObject SpawnLocal(Object prefab, Transform anchor, Vector3 pos = default(Vector3) )
    {
        // Gives null when the prefab is not a GameObject, and the transform access below then
        // throws.
        GameObject newObj = Object.Instantiate(prefab) as GameObject;

        if (anchor != null)
        {
            // Parenting keeps the world pose. The localPosition set below is what places the
            // object relative to anchor.
            newObj.transform.parent = anchor;
        }

        // With no anchor, local and world coincide, so pos becomes the world position.
        newObj.transform.localPosition = pos;

        return newObj;

    }


    /// <summary>
    /// Creates the prefab or resource specified by prefabPath under the anchor specified at the position specified using local coordinates.
    /// Position defaults to Vector3.zero
    /// </summary>
    public static GameObject SpawnLocal(string prefabPath, Transform anchor, Vector3 pos = default(Vector3))
    {
        // A path with no resource loads null, and Instantiate then throws.
        return SpawnLocal(Resources.Load(prefabPath), anchor, pos);

    }


    /// <summary>
    /// Creates the prefab or resource specified by prefabPath under the anchor specified at the position specified using local coordinates
    /// then returns the specified Component on the new GameObject.
    /// The position defaults to Vector.zero
    /// </summary>
    public static T SpawnLocal<T>(Object prefab, Transform anchor, Vector3 pos = default(Vector3)) where T : Component
    {
        // GetComponent returns null when the prefab lacks T, but the spawned object stays in the
        // scene.
        return SpawnLocal(prefab, anchor, pos).GetComponent<T>();
    }


    /// <summary>
    /// Creates the prefab or resource specified by prefabPath under the anchor specified at the position specified using local coordinates
    /// then returns the specified Component on the new GameObject.
    /// The position defaults to Vector.zero
    /// </summary>
    public static T SpawnLocal<T>(string prefabPath, Transform anchor, Vector3 pos = default(Vector3)) where T : Component
    {
        return SpawnLocal(prefabPath, anchor, pos).GetComponent<T>();
    }


    /// <summary>
    /// Creates the prefab or resource specified by prefabPath in world space at the position specified.
    /// The  position defaults to Vector3.zero
    /// </summary>
    public static T Spawn<T>(string prefabPath, Vector3 pos = default(Vector3)) where T : Component
    {
        return Spawn<T>(Resources.Load(prefabPath), pos);
    }



    /// <summary>
    /// Creates the prefab or resource specified by prefabPath in world space at the position specified.
    /// The  position defaults to Vector3.zero
    /// </summary>
    public static T Spawn<T>(Object prefab, Vector3 pos = default(Vector3)) where T : Component
    {
        // The prefab's own rotation is kept. Only the world position is set.
        GameObject newObj = Object.Instantiate(prefab) as GameObject;
        newObj.transform.position = pos;
        return newObj.GetComponent<T>();
    }

}
