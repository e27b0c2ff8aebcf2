// Stand-in for the game engine's (Unity's) object model: objects, components, scripts and
// transforms. Only what the game's scripts call; the host in Engine.cs runs them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A copy of the object and its components, with no parent and the original's world
        // position, as the engine's Instantiate without a parent gives.
        public static Object Instantiate(Object original)
        {
            // Anything but a GameObject throws at this cast, while Unity also clones a single
            // component.
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            // Only this object's own components are copied, shallowly: child objects are left
            // behind and cloned fields still point at the original's objects, where Unity copies
            // the children and points references inside the copy at the copies.
            foreach (var component in source.components.Where(c => !(c is Transform))) {
                var clone = (Component)component.MemberwiseCloneForCopy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var gameObject in Engine.objects.ToList()) {
                if (!gameObject.activeInHierarchy) continue;
                var found = gameObject.components.OfType<T>().FirstOrDefault();
                if (found != null) return found;
            }
            return null;
        }

        internal object MemberwiseCloneForCopy() => MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        // The parent's position is added to the local one; parents are never turned or scaled.
        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent = newParent;
            position = world;
        }
    }
}
