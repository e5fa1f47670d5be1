// Stand-in for the Unity engine: Transform (hierarchy and pose), RectTransform and Space.
using System.Collections.Generic;

namespace UnityEngine;

public enum Space { World, Self }

public class Transform : Component
{
    internal Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition = Vector3.zero;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
        get { return parentTransform; }
        set { SetParent(value); }
    }

    // Keeps the world pose, as setting parent does.
    public void SetParent(Transform p)
    {
        if ((object)p == parentTransform) return;
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        bool was = gameObject.activeInHierarchy;
        if ((object)parentTransform != null) parentTransform.children.Remove(this);
        parentTransform = p;
        if ((object)p != null) p.children.Add(this);
        position = pos;
        rotation = rot;
        Vector3 ps = (object)p != null ? p.lossyScale : Vector3.one;
        localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        bool now = gameObject.activeInHierarchy;
        if (was && !now) Engine.WakeTree(gameObject, false);
        else if (!was && now) Engine.WakeTree(gameObject);
    }

    static float Div(float a, float b) => b == 0f ? 0f : a / b;

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    Vector3 lossyScale
    {
        get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
    }

    public Vector3 position
    {
        get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
        set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
        get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
        set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
    }

    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
    public Vector3 forward => rotation * Vector3.forward;

    public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z, Space.Self); }

    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
    {
        Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
        if (relativeTo == Space.Self) localRotation = localRotation * q;
        else rotation = q * rotation;
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
        return (object)parentTransform == null ? q : parentTransform.TransformPoint(q);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if ((object)parentTransform != null) p = parentTransform.InverseTransformPoint(p);
        p = Quaternion.Inverse(localRotation) * (p - localPosition);
        return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
    }

    // Hands parent, children and pose over to the transform that replaces this one.
    internal void MoveTo(Transform t)
    {
        t.localPosition = localPosition;
        t.localRotation = localRotation;
        t.localScale = localScale;
        t.parentTransform = parentTransform;
        if ((object)parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
        t.children.AddRange(children);
        foreach (Transform child in children) child.parentTransform = t;
        children.Clear();
        parentTransform = null;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);

    /// <summary>
    /// The rectangle is centred on the object and sized by sizeDelta alone, whereas Unity's rect
    /// also depends on anchors and pivot.
    /// </summary>
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
}
