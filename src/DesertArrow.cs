/*
 * Floats an arrow above a followed transform each LateUpdate and turns it on the horizontal plane
 * toward a second transform. FollowOver and PointTowards must both be called before the first
 * LateUpdate.
 */
using UnityEngine;

public class DesertArrow : MonoBehaviour {
	private	Transform		tf;
	private Transform		pointTarget;
	private Vector3			pointTargetPosition;
	private Transform		followTarget;
	public float			followHeight;

	private void Awake () {
		tf = transform;
	}

	public void FollowOver (Transform newFollowTarget) {
		followTarget = newFollowTarget;
	}

	public void PointTowards (Transform newTarget) {
		pointTarget = newTarget;
	}

	private void LateUpdate () {
		var pos = followTarget.position;
		pos.y += followHeight;
		tf.position = pos;

		var forwardVec = followTarget.forward;
		forwardVec.y = 0f;
		var target		= pointTarget.position - followTarget.position;
		target.y		= 0f;
		// AngleSigned returns the angle in degrees, signed by the side of the normal. Example:
		// forward (0,0,1) and target (1,0,0) give a cross product of (0,1,0), which dotted with
		// down is -1, so atan2(-1, 0) gives -90.
		var angle		= AngleSigned(forwardVec, target, Vector3.down);

		tf.eulerAngles	= new Vector3(0, followTarget.eulerAngles.y, angle + 180f);
	}


	public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n) {
		return Mathf.Atan2(
			Vector3.Dot(n, Vector3.Cross(v1, v2)),
			Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}
}
