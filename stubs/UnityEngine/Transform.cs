// Stand-in for UnityEngine.Transform: a tree of children with local position, rotation and scale,
// and world values composed from the parents. Find/FindChild take a child path "a/b".
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == mParent) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 wp = position;
            if (mParent != null) mParent.children.Remove(this); else Engine.roots.Remove(gameObject);
            mParent = p;
            if (p != null) p.children.Add(this); else if (!destroyed) Engine.roots.Add(gameObject);
            // Only the world position is kept here; Unity also keeps the world rotation and scale
            // when worldPositionStays is true.
            if (worldPositionStays) position = wp;
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) Engine.HierarchyActiveChanged(gameObject, isActive);
        }
        internal void SetParentRaw(Transform p) { mParent = p; p.children.Add(this); }
        internal IEnumerable<Transform> Children() { return children.ToArray(); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.parent = null; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 lossyScale
        {
            // A plain product of the local scales up the parent chain that ignores the parents'
            // rotations, which Unity's lossyScale takes into account.
            get { var s = localScale; for (var p = mParent; p != null; p = p.mParent) s = Vector3.Scale(s, p.localScale); return s; }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
    }
}
