// A stand-in for the Unity engine: transforms, their hierarchy and their poses composed through
// parents. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parentTransform is object)
                parentTransform.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent is object)
                newParent.children.Add(this);
            else
                Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent is object ? newParent.lossyScale : Vector3.one;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        internal void CopyLocal(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }

        public Vector3 position
        {
            get { return parentTransform is object ? parentTransform.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentTransform is object ? parentTransform.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform is object ? parentTransform.rotation * localRotation : localRotation; }
            set
            {
                Quaternion q = value.Normalized();
                localRotation = parentTransform is object ? parentTransform.rotation.Inverse() * q : q;
            }
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform is object ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException in this stub,
        /// whereas Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Only the names of direct children are compared, so a path such as "a/b" finds nothing
        /// here, unlike Unity, where Find follows slash-separated paths down the hierarchy.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in children)
                if (child.name == childName)
                    return child;
            return null;
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t is object; t = t.parentTransform)
                if (ReferenceEquals(t, other))
                    return true;
            return false;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform is object ? parentTransform.TransformPoint(inParent) : inParent;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform is object ? parentTransform.InverseTransformPoint(point) : point;
            Vector3 p = localRotation.Inverse() * (inParent - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is a plain stored value in the stub, so setting it moves nothing, whereas in Unity
        /// it repositions the rect against its anchors.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
    }
}
