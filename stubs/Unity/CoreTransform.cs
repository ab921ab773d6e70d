// Stand-in for UnityEngine (Unity engine): Transform and RectTransform, the parent/child tree and plain position fields.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        /// <summary>
        /// The rotation and the Euler angles are stored apart and never synced, unlike Unity, where
        /// both are views of one rotation.
        /// </summary>
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalEulerAngles;
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        /// <summary>
        /// The position sums local positions up the parents and ignores their rotation and scale,
        /// which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get
            {
                Vector3 p = m_LocalPosition;
                for (Transform t = m_Parent; t != null; t = t.m_Parent) p = p + t.m_LocalPosition;
                return p;
            }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

        public Vector3 localEulerAngles { get { return m_LocalEulerAngles; } set { m_LocalEulerAngles = value; } }

        /// <summary>
        /// The Euler angles are added component by component up the parents, where Unity composes
        /// the rotations.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 e = m_LocalEulerAngles;
                for (Transform t = m_Parent; t != null; t = t.m_Parent) e = e + t.m_LocalEulerAngles;
                return e;
            }
            set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        /// <summary>
        /// This adds axis times angle to the Euler angles, where Unity turns the rotation about the
        /// axis in local space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            m_LocalEulerAngles = m_LocalEulerAngles + axis * angle;
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this) return;
            Vector3 world = position;
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                if (p.m_GameObject.isAsset) Life.MarkAsset(this);
            }
            if (worldPositionStays) position = world;
            Life.ActiveChanged(m_GameObject, wasActive);
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in t.m_Children)
                    if (child.m_GameObject.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }

        /// <summary>
        /// A root gives 0 and SetSiblingIndex ignores it, unlike Unity, which orders the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // this transform and every descendant, depth first
        internal List<Transform> Subtree()
        {
            List<Transform> list = new List<Transform>();
            AddSubtree(this, list);
            return list;
        }

        static void AddSubtree(Transform t, List<Transform> list)
        {
            list.Add(t);
            foreach (Transform child in t.m_Children) AddSubtree(child, list);
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // the anchored position is kept as the local position's x and y
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            bool end = edge == Edge.Right || edge == Edge.Top;
            float anchor = end ? 1f : 0f;
            Vector2 min = anchorMin, max = anchorMax, sd = sizeDelta, pos = anchoredPosition;
            if (horizontal)
            {
                min.x = anchor; max.x = anchor; sd.x = size;
                pos.x = end ? -inset - size * (1f - pivot.x) : inset + size * pivot.x;
            }
            else
            {
                min.y = anchor; max.y = anchor; sd.y = size;
                pos.y = end ? -inset - size * (1f - pivot.y) : inset + size * pivot.y;
            }
            anchorMin = min; anchorMax = max; sizeDelta = sd; anchoredPosition = pos;
        }
    }
}
