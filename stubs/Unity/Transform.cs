// Stand-in for Unity's engine (UnityEngine): Transform and RectTransform. World position = parent
// position + parent lossyScale * local position; rotation is kept (and composed) but not applied to positions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return p; } set { SetParent(value); } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        public Vector3 position
        {
            get { return p is null ? localPosition : p.position + Vector3.Scale(p.lossyScale, localPosition); }
            set { localPosition = p is null ? value : Div(value - p.position, p.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return p is null ? localRotation : p.rotation * localRotation; }
            set { localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value; }
        }

        public Vector3 up => rotation * Vector3.up;

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            p?.children.Remove(this);
            p = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = parent is null ? ws : Div(ws, parent.lossyScale);
            }
            EngineHost.RefreshTree(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left unchanged here, whereas Unity reorders root objects within
            // their scene.
            if (p is null) return;
            p.children.Remove(this);
            p.children.Insert(Mathf.Min(index, p.children.Count), this);
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        internal virtual void CopyFrom(Transform s)
        {
            localPosition = s.localPosition;
            localRotation = s.localRotation;
            localScale = s.localScale;
        }
    }

    // Every GameObject's transform is a RectTransform here; anchoredPosition is the local x and y.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// The rect is always centred, as if the pivot were (0.5, 0.5) with anchors together,
        /// whereas in Unity it follows the pivot and the spread of the anchors.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            sizeDelta = ((RectTransform)s).sizeDelta;
        }
    }
}
