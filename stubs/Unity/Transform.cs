// Stand-in for Unity 4's Transform: local position/rotation/scale and the parent/child tree (no world maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting it keeps the local values (the stand-in has no world space).</summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                Attach(value);
                gameObject.ActiveChanged(was);
            }
        }

        public Transform root
        {
            get { return mParent == null ? this : mParent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>The child of that name, inactive ones too.</summary>
        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }

        /// <summary>The children at the time of the call, so the loop may destroy or move them.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal void Attach(Transform newParent)
        {
            if (mParent != null)
            {
                mParent.children.Remove(this);
            }
            mParent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }
    }
}
