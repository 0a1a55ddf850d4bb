// Stand-in for the Unity engine: the transform hierarchy, with positions and rotations kept local to the parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 posLocal;
        internal Quaternion rotLocal = Quaternion.identity;
        internal readonly List<Transform> filhos = new List<Transform>();
        Transform pai;

        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return pai; } }
        public int childCount { get { return filhos.Count; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 position
        {
            // The parent's scale plays no part in position here, while Unity scales the local
            // position by the parent's scale.
            get { return pai == null ? posLocal : pai.position + pai.rotation * posLocal; }
            set { posLocal = pai == null ? value : Quaternion.Inversa(pai.rotation) * (value - pai.position); }
        }

        public Quaternion rotation
        {
            get { return pai == null ? rotLocal : pai.rotation * rotLocal; }
            set { rotLocal = pai == null ? value : Quaternion.Inversa(pai.rotation) * value; }
        }

        public Transform GetChild(int index) { return filhos[index]; }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Anexar(parent);
            position = pos;
            rotation = rot;
        }

        /// <summary>Changes the parent keeping the local position.</summary>
        internal void Anexar(Transform novoPai)
        {
            pai?.filhos.Remove(this);
            pai = novoPai;
            pai?.filhos.Add(this);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }
    }

    public struct Rect
    {
        public float width, height;
    }
}
