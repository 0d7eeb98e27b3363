/*
 * Sets one or two axes of a Transform's world or local position, single Euler angles and x scale,
 * copies position and rotation, and resets to identity. Unity returns these vectors as copies, so
 * each setter reads the vector, edits the chosen fields and assigns it back, and the other axes
 * keep their current values.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetPositionXY( this Transform transform, float newX, float newY )
    {
        // The XY setters keep the current z, so an object moved in a 2D plane stays at its depth.
        transform.position = new Vector3( newX, newY, transform.position.z );
    }
    public static void SetPositionXY( this Transform transform, Vector3 newPos )
    {
        transform.position = new Vector3( newPos.x, newPos.y, transform.position.z );
    }
    /// <summary>
    /// Local variants work in the parent's space, and with no parent the local and world positions
    /// are the same.
    /// </summary>
    public static void SetLocalPositionXY( this Transform transform, Vector3 newPos )
    {
        transform.localPosition = new Vector3( newPos.x, newPos.y, transform.localPosition.z );
    }
    public static void SetLocalPositionXY( this Transform transform, Transform otherTransform )
    {
        // Takes only x and y of the other transform's local position, which lies in that
        // transform's own parent space.
        transform.localPosition = new Vector3( otherTransform.localPosition.x, otherTransform.localPosition.y, transform.localPosition.z );
    }
    public static void SetLocalPositionXZ( this Transform transform, Vector3 newPos )
    {
        // XZ setters keep the current y: (1,5,2) given newPos (7,0,9) becomes (7,5,9).
        transform.localPosition = new Vector3( newPos.x, transform.localPosition.y, newPos.z );
    }
    public static void SetPositionXZ( this Transform transform, float newX, float newZ )
    {
        transform.position = new Vector3( newX, transform.position.y, newZ );
    }
    public static void SetPositionXZ( this Transform transform, Vector3 newPos )
    {
        transform.position = new Vector3( newPos.x, transform.position.y, newPos.z );
    }
    public static void SetPositionXZ( this Transform transform, Transform otherTransform )
    {
        transform.position = new Vector3( otherTransform.position.x, transform.position.y, otherTransform.position.z );
    }
    public static void SetLocalPositionX( this Transform transform, float newX )
    {
        // localPosition returns a copy, so changing pos.x alone would not move anything until it
        // is assigned back.
        Vector3 pos = transform.localPosition;
        pos.x = newX;
        transform.localPosition = pos;
    }
    public static void SetLocalPositionY( this Transform transform, float newY )
    {
        Vector3 pos = transform.localPosition;
        pos.y = newY;
        transform.localPosition = pos;
    }
    public static void SetLocalPositionZ( this Transform transform, float newZ )
    {
        Vector3 pos = transform.localPosition;
        pos.z = newZ;
        transform.localPosition = pos;
    }
    public static void SetPositionX( this Transform transform, float newX )
    {
        Vector3 pos = transform.position;
        pos.x = newX;
        transform.position = pos;
    }
    public static void SetPositionY( this Transform transform, float newY )
    {
        Vector3 pos = transform.position;
        pos.y = newY;
        transform.position = pos;
    }
    public static void SetPositionZ(this Transform transform, float newZ)
    {
        Vector3 pos = transform.position;
        pos.z = newZ;
        transform.position = pos;
    }

    public static void SetEulerY( this Transform transform, float newY )
    {
        // Setting eulerAngles rebuilds the rotation from all three angles, so x and z may read
        // back as different but equivalent numbers.
        Vector3 angles = transform.eulerAngles;
        angles.y = newY;
        transform.eulerAngles = angles;
    }
    public static void SetLocalEulerX( this Transform transform, float newX )
    {
        Vector3 euler = transform.localEulerAngles;
        euler.x = newX;
        transform.localEulerAngles = euler;
    }
    public static void SetLocalEulerY( this Transform transform, float newY )
    {
        Vector3 euler = transform.localEulerAngles;
        euler.y = newY;
        transform.localEulerAngles = euler;
    }
    public static void SetLocalEulerZ( this Transform transform, float newZ )
    {
        Vector3 euler = transform.localEulerAngles;
        euler.z = newZ;
        transform.localEulerAngles = euler;
    }
    
    public static void SetScaleX( this Transform transform, float newX )
    {
        // lossyScale is read-only in Unity, so x is set on localScale, relative to the parent.
        Vector3 scale = transform.localScale;
        scale.x = newX;
        transform.localScale = scale;
    }

    public static void CopyPosRotFrom( this Transform transform, Transform otherTransform )
    {
        // Scale is left as it is, and only world position and rotation are copied.
        transform.position = otherTransform.position;
        transform.rotation = otherTransform.rotation;
    }

    public static void Reset( this Transform transform )
    {
        // Reset writes world values, so under a moved or rotated parent the local values are not
        // zero or identity.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
    public static void ResetLocal( this Transform transform )
    {
        // ResetLocal puts the transform at its parent's origin, with the parent's orientation and
        // scale.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
