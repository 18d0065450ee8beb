// Stand-in for the game engine's Transform and RectTransform: the hierarchy, positions as parent position plus
// local position, and the rect of UI objects (anchored position and size around its centre).
using System.Collections;
using System.Collections.Generic;
using EngineHost;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent-child hierarchy whose world positions are summed up the chain, and a
    /// RectTransform that sizes UI rects around their centre.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public Vector3 position
        {
            // Parent rotation and scale are not applied, unlike Unity: local (1,0,0) under a
            // parent at (5,0,0) scaled by 2 is at (6,0,0) here and at (7,0,0) in Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 lossyScale
        {
            get
            {
                var s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }
        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            string scene = root.gameObject.sceneName;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            gameObject.sceneName = newParent == null ? scene : null;
            if (worldPositionStays) position = world;
            if (wasActive != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject, !wasActive);
        }
        public void SetAsFirstSibling() { if (parentTransform == null) return; parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        internal void MoveFrom(Transform old)
        {
            localPosition = old.localPosition; localScale = old.localScale; rotation = old.rotation;
            parentTransform = old.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parentTransform = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta / 2;
            set { var max = offsetMax; sizeDelta = max - value; anchoredPosition = value + sizeDelta / 2; }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta / 2;
            set { var min = offsetMin; sizeDelta = value - min; anchoredPosition = min + sizeDelta / 2; }
        }
    }
}
