// Stand-in for Unity's Transform and RectTransform: parent and children, local and world position
// (through parents' position, z rotation and scale), rotation, scale, anchoredPosition, sizeDelta.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>
        /// World rotation is kept only as the z angle and world scale as per-axis ratios; Unity
        /// keeps the full world rotation when worldPositionStays is true.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 worldScale = lossyScale;
            float worldAngle = rotation.m_Euler.z;
            List<GameObject> before = Engine.ActiveSubtree(gameObject);
            DetachFromParent();
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
                m_LocalRotation = Quaternion.Euler(0, 0, worldAngle - (parent != null ? parent.rotation.m_Euler.z : 0));
            }
            if (gameObject.m_InScene)
            {
                Engine.ApplyActivation(gameObject, before);
            }
        }

        private static float Div(float a, float b) => b == 0 ? a : a / b;

        internal void DetachFromParent()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set => m_LocalRotation = value;
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalRotation.eulerAngles;
            set => m_LocalRotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Euler(value.m_Euler - m_Parent.rotation.m_Euler);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        /// <summary>Local point to world: scaled, turned about z, moved.</summary>
        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 scale = lossyScale;
            Vector3 scaled = new Vector3(local.x * scale.x, local.y * scale.y, local.z * scale.z);
            // Only the z angle turns the point here; Unity applies the full 3D rotation.
            float angle = rotation.m_Euler.z * Mathf.Deg2Rad;
            float cos = Mathf.Cos(angle);
            float sin = Mathf.Sin(angle);
            Vector3 turned = new Vector3(scaled.x * cos - scaled.y * sin, scaled.x * sin + scaled.y * cos, scaled.z);
            return position + turned;
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 offset = world - position;
            float angle = -rotation.m_Euler.z * Mathf.Deg2Rad;
            float cos = Mathf.Cos(angle);
            float sin = Mathf.Sin(angle);
            Vector3 turned = new Vector3(offset.x * cos - offset.y * sin, offset.x * sin + offset.y * cos, offset.z);
            Vector3 scale = lossyScale;
            return new Vector3(Div(turned.x, scale.x), Div(turned.y, scale.y), Div(turned.z, scale.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Unity measures anchoredPosition from the anchors' reference point; here it is simply the
        /// local x and y.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        /// <summary>Whether a world point lies inside this rect (axis-aligned, scaled).</summary>
        internal bool ContainsWorld(Vector2 point)
        {
            // The rect is sizeDelta across and centred on position; in Unity sizeDelta is the full
            // size only when the anchors meet, and pivot and rotation also shape the rect.
            Vector3 scale = lossyScale;
            float width = Mathf.Abs(sizeDelta.x * scale.x);
            float height = Mathf.Abs(sizeDelta.y * scale.y);
            if (width <= 0 || height <= 0)
            {
                return false;
            }
            Vector3 center = position;
            return Mathf.Abs(point.x - center.x) <= width / 2 && Mathf.Abs(point.y - center.y) <= height / 2;
        }
    }
}
