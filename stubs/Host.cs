// The host's part that Unity itself plays and that has no Unity name: it advances frames
// (Time, pending Starts, Updates, coroutines, end-of-frame destroys), sends messages, keeps
// prefab assets out of the scene and empties the scene between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyed = new List<Object>();

        /// <summary>
        /// Advances one frame: a pending Start before each Update, coroutines, then destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Application.isPlaying = true;
            Time.time += deltaTime;
            Time.frameCount += 1;
            foreach (var gameObject in SceneObjects())
            {
                foreach (var component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour && component.enableSent)
                    {
                        if (!component.started)
                        {
                            component.started = true;
                            Send(component, "Start");
                        }
                        Send(component, "Update");
                    }
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && Time.frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime)
                {
                    Advance(coroutine);
                }
            }
            foreach (var obj in destroyed.ToArray())
            {
                DestroyNow(obj);
            }
            destroyed.Clear();
        }

        public static bool IsRunning(Coroutine coroutine)
        {
            return !coroutine.done;
        }

        /// <summary>
        /// A GameObject kept out of the scene as a prefab asset, for Instantiate.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.isAsset = true;
            return prefab;
        }

        public static void Clear()
        {
            foreach (var gameObject in objects.ToArray())
            {
                DestroyNow(gameObject);
            }
            coroutines.Clear();
            destroyed.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.isPlaying = false;
        }

        internal static List<GameObject> SceneObjects()
        {
            var found = new List<GameObject>();
            foreach (var gameObject in objects)
            {
                if (gameObject.InScene && gameObject.activeInHierarchy)
                {
                    found.Add(gameObject);
                }
            }
            return found;
        }

        /// <summary>
        /// Calls a method by name whatever its access, in base classes too, as Unity sends its
        /// messages; returns what it returns.
        /// </summary>
        internal static object Send(Component component, string methodName)
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, Members, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
            return null;
        }

        /// <summary>
        /// Brings the Awake, OnEnable and OnDisable of every component in the tree in line with
        /// whether it is in the scene, active and enabled.
        /// </summary>
        internal static void Sync(GameObject gameObject)
        {
            foreach (var component in gameObject.components.ToArray())
            {
                Sync(component);
            }
            foreach (var child in gameObject.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void Sync(Component component)
        {
            bool live = !component.destroyed && component.owner.InScene && component.owner.activeInHierarchy;
            if (live && !component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            var behaviour = component as Behaviour;
            bool on = live && (behaviour == null || behaviour.enabled);
            if (on != component.enableSent)
            {
                component.enableSent = on;
                Send(component, on ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Gives a null UnityEvent field a new one, as Unity's serializer does; for a clone, also
        /// gives every UnityEvent a new one and points references into the cloned tree.
        /// </summary>
        internal static void Prepare(Component component, Dictionary<Object, Object> clones)
        {
            for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Members))
                {
                    var value = field.GetValue(component);
                    Object clone;
                    if (typeof(UnityEvent).IsAssignableFrom(field.FieldType) && (value == null || clones != null))
                    {
                        field.SetValue(component, Activator.CreateInstance(field.FieldType));
                    }
                    else if (clones != null && value is Object && clones.TryGetValue((Object)value, out clone))
                    {
                        field.SetValue(component, clone);
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine();
            coroutine.owner = owner;
            coroutine.routine = routine;
            coroutine.methodName = methodName;
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == owner && coroutine.methodName == methodName)
                {
                    Stop(coroutine);
                }
            }
        }

        /// <summary>
        /// Runs one step; null resumes on the next frame, WaitForSeconds once Time.time has
        /// advanced by its seconds. A coroutine stops with its object.
        /// </summary>
        private static void Advance(Coroutine coroutine)
        {
            if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy || !coroutine.routine.MoveNext())
            {
                Stop(coroutine);
                return;
            }
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = Time.frameCount + 1;
            coroutine.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
        }

        private static void Stop(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        internal static void Destroy(Object obj)
        {
            destroyed.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            var gameObject = obj as GameObject;
            if ((object)gameObject == null)
            {
                var component = (Component)obj;
                component.destroyed = true;
                Sync(component);
                component.owner.components.Remove(component);
                return;
            }
            foreach (var child in gameObject.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            gameObject.destroyed = true;
            foreach (var component in gameObject.components)
            {
                component.destroyed = true;
                Sync(component);
            }
            if ((object)gameObject.transform.parent != null)
            {
                gameObject.transform.parent.children.Remove(gameObject.transform);
            }
            objects.Remove(gameObject);
        }
    }
}
