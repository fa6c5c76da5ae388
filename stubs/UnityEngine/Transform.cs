// Stand-in for UnityEngine.Transform (engine not available): parent/child tree in order, local and world position/rotation/scale, Find by name or path.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return parentTf == null ? localScl : Mul(parentTf.lossyScale, localScl); }
        }
        public Quaternion rotation
        {
            get { return parentTf == null ? localRot : parentTf.rotation * localRot; }
            set { localRot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentTf == null ? localPos : parentTf.TransformPoint(localPos); }
            set { localPos = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Mul(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public Transform parent { get { return parentTf; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentTf == null ? EngineHost.roots.IndexOf(go) : parentTf.children.IndexOf(this); }
        /// <summary>
        /// On a transform with no parent, this and SetAsFirstSibling do nothing here, unlike Unity,
        /// which also moves root objects within the scene's top-level order.
        /// </summary>
        public void SetAsLastSibling() { if (parentTf != null) { parentTf.children.Remove(this); parentTf.children.Add(this); } }
        public void SetAsFirstSibling() { if (parentTf != null) { parentTf.children.Remove(this); parentTf.children.Insert(0, this); } }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTf) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTf || (newParent != null && newParent.IsChildOf(this))) return;
            Vector3 p = position, s = lossyScale; Quaternion r = rotation;
            bool was = go.activeInHierarchy;
            if (parentTf != null) parentTf.children.Remove(this); else EngineHost.roots.Remove(go);
            parentTf = newParent;
            if (parentTf != null) parentTf.children.Add(this); else if (!go.asset) EngineHost.roots.Add(go);
            if (worldPositionStays)
            {
                position = p; rotation = r;
                Vector3 ps = parentTf == null ? Vector3.one : parentTf.lossyScale;
                localScl = new Vector3(ps.x == 0f ? s.x : s.x / ps.x, ps.y == 0f ? s.y : s.y / ps.y, ps.z == 0f ? s.z : s.z / ps.z);
            }
            bool now = go.activeInHierarchy;
            if (!was && now) go.Activate(); else if (was && !now) go.Deactivate();
        }
        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }

        // Finds a child by name, or a descendant by a path "a/b" (inactive ones too).
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (!c.destroyed && c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
    }
}
