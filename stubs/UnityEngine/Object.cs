// Plain stand-in for the Unity engine: objects, components, transforms and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject parOriginal) => Clone(parOriginal, null, null);

        public static GameObject Instantiate(GameObject parOriginal, Vector3 parPosition, Quaternion parRotation)
        {
            return Clone(parOriginal, null, parClone => {
                parClone.transform.position = parPosition;
                parClone.transform.rotation = parRotation;
            });
        }

        public static GameObject Instantiate(GameObject parOriginal, Transform parParent) => Clone(parOriginal, parParent, null);

        public static T Instantiate<T>(T parOriginal, Transform parParent) where T : Component
        {
            Dictionary<object, object> clones = new Dictionary<object, object>();
            Clone(parOriginal.gameObject, parParent, null, clones);
            return (T)clones[parOriginal];
        }

        /// <summary>
        /// Unity accepts any Object, delays destruction to the end of the frame and calls
        /// OnDestroy; this stub casts to GameObject, so a component throws, and the object leaves
        /// the scene at once with no OnDestroy sent.
        /// </summary>
        public static void Destroy(Object parObject)
        {
            GameObject gameObject = (GameObject)parObject;
            gameObject.Detach();
            gameObject.MarkDestroyed();
        }

        public static T[] FindObjectsOfType<T>()
        {
            List<T> found = new List<T>();
            foreach (Scene scene in SceneManager.OpenScenes.ToArray())
                foreach (GameObject root in scene.Roots.ToArray())
                    root.CollectActive(found);
            return found.ToArray();
        }

        private static GameObject Clone(GameObject parOriginal, Transform parParent, Action<GameObject> parPlace, Dictionary<object, object> parClones = null)
        {
            Dictionary<object, object> clones = parClones ?? new Dictionary<object, object>();
            GameObject clone = CloneHierarchy(parOriginal, clones);
            foreach (KeyValuePair<object, object> pair in clones)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, clones);
            clone.name = parOriginal.name + "(Clone)";
            if (parParent != null)
                clone.transform.parent = parParent;
            parPlace?.Invoke(clone);
            clone.Awaken();
            return clone;
        }

        private static GameObject CloneHierarchy(GameObject parOriginal, Dictionary<object, object> parClones)
        {
            GameObject clone = new GameObject(parOriginal.name);
            clone.activeSelf = parOriginal.activeSelf;
            clone.transform.localPosition = parOriginal.transform.localPosition;
            clone.transform.localRotation = parOriginal.transform.localRotation;
            parClones[parOriginal] = clone;
            parClones[parOriginal.transform] = clone.transform;
            foreach (Component component in parOriginal.Components)
            {
                if (component is Transform)
                    continue;
                Component componentClone = (Component)Activator.CreateInstance(component.GetType());
                componentClone.gameObject = clone;
                clone.Components.Add(componentClone);
                parClones[component] = componentClone;
            }
            foreach (Transform child in parOriginal.transform.Children)
                CloneHierarchy(child.gameObject, parClones).transform.parent = clone.transform;
            return clone;
        }

        private static void CopyFields(object parSource, object parTarget, Dictionary<object, object> parClones)
        {
            for (Type type = parSource.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(parTarget, CopyValue(field.GetValue(parSource), parClones));
                }
            }
        }

        private static object CopyValue(object parValue, Dictionary<object, object> parClones)
        {
            if (parValue is Object)
                return parClones.TryGetValue(parValue, out object clone) ? clone : parValue;
            if (parValue == null || parValue is string || parValue.GetType().IsValueType)
                return parValue;
            if (parValue is IList list)
            {
                IList listCopy = (IList)Activator.CreateInstance(parValue.GetType());
                foreach (object item in list)
                    listCopy.Add(CopyValue(item, parClones));
                return listCopy;
            }
            if (!parValue.GetType().IsDefined(typeof(SerializableAttribute), false))
                return parValue;
            object copy = Activator.CreateInstance(parValue.GetType(), true);
            CopyFields(parValue, copy, parClones);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal Scene Scene;
        internal bool Destroyed;

        public GameObject(string parName)
        {
            name = parName;
            Scene = SceneManager.Current;
            Scene?.Roots.Add(this);
            transform = new Transform { gameObject = this };
            Components.Add(transform);
        }

        public static GameObject CreatePrefab(string parName)
        {
            GameObject prefab = new GameObject(parName);
            prefab.Detach();
            prefab.Scene = null;
            return prefab;
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal Scene RootScene => transform.parent == null ? Scene : transform.parent.gameObject.RootScene;

        public void SetActive(bool parValue)
        {
            if (activeSelf == parValue)
                return;
            activeSelf = parValue;
            if (parValue)
                Awaken();
            else
                Engine.StopInactiveCoroutines();
        }

        public T GetComponent<T>()
        {
            foreach (Component component in Components)
                if (component is T found)
                    return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Components.Add(component);
            Awaken();
            return component;
        }

        internal void Awaken()
        {
            if (RootScene == null || RootScene == SceneManager.BuildingScene || !activeInHierarchy)
                return;
            foreach (Component component in Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.Awoken)
                {
                    behaviour.Awoken = true;
                    Engine.Send(behaviour, "Awake");
                }
            }
            foreach (Transform child in transform.Children.ToArray())
                child.gameObject.Awaken();
        }

        internal void Detach()
        {
            if (transform.parent != null)
                transform.parent.Children.Remove(transform);
            else
                Scene?.Roots.Remove(this);
        }

        internal void MarkDestroyed()
        {
            Destroyed = true;
            foreach (Transform child in transform.Children)
                child.gameObject.MarkDestroyed();
        }

        internal void CollectActive<T>(List<T> parFound)
        {
            if (!activeSelf)
                return;
            foreach (Component component in Components)
                if (component is T found)
                    parFound.Add(found);
            foreach (Transform child in transform.Children)
                child.gameObject.CollectActive(parFound);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator parRoutine) => Engine.StartCoroutine(this, parRoutine);

        public void StopCoroutine(Coroutine parCoroutine)
        {
            if (parCoroutine != null)
                parCoroutine.Stopped = true;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity sends Awake and OnEnable to a ScriptableObject made by CreateInstance; this stub
        /// only runs the parameterless constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        private Transform Parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => Parent;
            // Unlike Unity's parent setter, which keeps the world position and rotation, this one
            // keeps localPosition and localRotation, so the world pose changes to follow the new
            // parent.
            set
            {
                gameObject.Detach();
                Parent = value;
                gameObject.Scene = value == null ? SceneManager.Current : null;
                if (value != null)
                    value.Children.Add(this);
                else
                    gameObject.Scene?.Roots.Add(gameObject);
            }
        }

        public Vector3 position
        {
            get => Parent == null ? localPosition : Parent.position + Parent.rotation * localPosition;
            set => localPosition = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * (value - Parent.position);
        }

        public Quaternion rotation
        {
            get => Parent == null ? localRotation : Parent.rotation * localRotation;
            set => localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => Children.Count;
        public Transform GetChild(int parIndex) => Children[parIndex];
    }
}
