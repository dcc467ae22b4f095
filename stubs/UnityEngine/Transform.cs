// Stand-in for the Unity engine's Transform and RectTransform, written for this project.
// What it really does: a parent/children hierarchy with local position/rotation/scale; world values are
// worked out through the parents (TRS), SetParent keeps the world pose, Find walks "a/b/c" paths.
// RectTransform keeps anchoredPosition as the local x/y and sizeDelta as a plain value (no layout is done).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        internal void CopyFrom(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
        }

        internal void CollectSubtree(List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in children.ToArray()) c.CollectSubtree(list);
        }

        public Transform parent
        {
            get { return parentT; }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentT != null) t = t.parentT;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (go.isPlaceholder) Placeholders.EnsureChildCount(this, index + 1);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p)
        {
            if (p == parentT) return;
            for (Transform t = p; t != null; t = t.parentT)
            {
                if (t == this) return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool wasActive = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            position = wp;
            rotation = wr;
            Vector3 ps = p != null ? p.lossyScale : Vector3.one;
            localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            Lifecycle.ActivityMayHaveChanged(go, wasActive);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void SetAsFirstSibling()
        {
            // A transform with no parent is left where it is, unlike Unity, where a root object
            // also moves to the top of the scene's root order.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            // A transform with no parent is left where it is, unlike Unity, where a root object
            // also moves to the end of the scene's root order.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.go.name == part && !c.go.destroyed) { next = c; break; }
                }
                if (next == null)
                {
                    if (!go.isPlaceholder) return null;
                    next = Placeholders.NewChild(t, part);
                }
                t = next;
            }
            return t;
        }

        // ---- local pose ----
        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value.Normalized(); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        // ---- world pose ----
        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalized(); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>Turns by the Euler angles about the local axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRot * Quaternion.Euler(eulers);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
            q = Quaternion.Inverse(localRot) * (q - localPos);
            return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
        }

        /// <summary>World direction into local axes (rotation only, as in Unity: scale is not applied).</summary>
        public Vector3 InverseTransformDirection(Vector3 d)
        {
            return Quaternion.Inverse(rotation) * d;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }
    }

    public static class RectTransformUtility
    {
        // The rect is taken centred on the transform's world position, sized by sizeDelta times the world scale,
        // in screen units (as for a screen-space overlay canvas); the camera is not used.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector3 c = rect.position;
            Vector3 s = rect.lossyScale;
            float hw = Mathf.Abs(rect.sizeDelta.x * s.x) * 0.5f;
            float hh = Mathf.Abs(rect.sizeDelta.y * s.y) * 0.5f;
            return screenPoint.x >= c.x - hw && screenPoint.x <= c.x + hw && screenPoint.y >= c.y - hh && screenPoint.y <= c.y + hh;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
