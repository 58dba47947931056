// Stand-in for the Unity engine: its objects, game objects, components and behaviours, with only
// the members that the game's scripts and the start call. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj)
        {
            if (obj is null) return;
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var component in gameObject.components) component.destroyed = true;
                PlayerLoop.objects.Remove(gameObject);
            }
        }

        /// <summary>The object, or the object of a component, stays when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (target is Component component) target = component.gameObject;
            if (target is GameObject gameObject) gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.objects.SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed, bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull == bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object obj ? this == obj : other is null && this == null;

        public override int GetHashCode() => base.GetHashCode();
    }

    /// <summary>A named object in a loaded scene, holding components.</summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
        }

        /// <summary>The first live object of that name, in any loaded scene.</summary>
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(gameObject => gameObject.name == name);

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type componentType) => components.FirstOrDefault(componentType.IsInstanceOfType);

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        /// <summary>
        /// Calls the method of that name on each script of this object; an exception is logged, as
        /// the engine does, and the game goes on.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    if (method.Invoke(behaviour, null) is IEnumerator routine) behaviour.StartCoroutine(routine);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>A game script: the player loop calls its Awake, Start and Update.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    /// <summary>A blank placeholder: there is no art here.</summary>
    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>There is no audio device: playing prints which source played.</summary>
    public class AudioSource : Behaviour
    {
        public void Play() => Console.WriteLine("Sound: " + name);
    }
}
