/*
 * Draws a gizmo line through this object's descendant transforms in hierarchy order, with wire
 * spheres at points.
 */
using UnityEngine;

public class PointsGizmos : MonoBehaviour 
{
	public Color color = Color.white;	
	Transform[] path;
	
	void OnDrawGizmos()
	{
				var parent = transform;
				var path_objs = parent.GetComponentsInChildren<Transform>();
				path = new Transform[path_objs.Length];
		
		for (int i = 0; i < path_objs.Length; i++) 
		{
						if (path_objs [i] != transform) 
						{
								path [i] = path_objs [i];	
						}
				}
		
				// Starting at 2 keeps path[i - 1] off index 0, the slot left null for the parent's
				// own Transform, which GetComponentsInChildren lists first.
				for (int i = 2; i < path.Length; i++) 
			    {
						Vector3 current = path [i].position;
						Vector3 previous = path [i - 1].position;
						
						// Draw a line between the waypoints
						Gizmos.DrawLine (previous, current);
			
						Gizmos.DrawWireSphere (current, 0.3f);
			    }
		}
}
