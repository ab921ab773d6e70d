// Stand-in for UnityEngine (Unity engine): the engine's object registry and life cycle (activation, Destroy, Instantiate, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Life
    {
        // every GameObject not yet destroyed, assets included, in creation order
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Object> pendingDestroy = new List<Object>();
        static List<PendingInvoke> invokes = new List<PendingInvoke>();

        class PendingInvoke
        {
            public MonoBehaviour target;
            public string methodName;
            public double at;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static bool IsLive(GameObject go) { return go != null && !go.isAsset; }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.isAsset && !go.destroyed) list.Add(go);
            return list;
        }

        // MonoBehaviours on live objects that are active in the hierarchy
        internal static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.isAsset || go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            }
            return list;
        }

        internal static void MarkAsset(Transform root)
        {
            foreach (Transform t in root.Subtree()) t.m_GameObject.isAsset = true;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform)) return ToRectTransform(go);
            if (type == typeof(Transform)) return go.transform;
            // Only the first type each RequireComponent names is added, where Unity adds up to
            // three. DisallowMultipleComponent is never checked, so a second such component is
            // added where Unity refuses it.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(required.m_Type0) == null) AddComponent(go, required.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.isAsset && go.activeInHierarchy) Wake(mb);
            return c;
        }

        static RectTransform ToRectTransform(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform existing) return existing;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children = old.m_Children;
            foreach (Transform child in rt.m_Children) child.m_Parent = rt;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalEulerAngles = old.m_LocalEulerAngles;
            rt.m_LocalScale = old.m_LocalScale;
            go.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        // Awake (once) then OnEnable, for a behaviour on a live object active in the hierarchy
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.destroyed || !mb.awoken || !IsLive(mb.gameObject) || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Disable(mb);
        }

        // called after activeSelf or the parent of go changed
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.m_ActiveSelf) return;
            // the children the activation found: one an Awake moves to the scene root is still activated
            Transform[] children = go.transform.m_Children.ToArray();
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
            foreach (Transform child in children)
                if (go.activeInHierarchy && child.m_GameObject.activeInHierarchy) Activate(child.m_GameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                Coroutines.StopAll(mb);
                Disable(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        /// <summary>
        /// No delay can be given, while Unity's Object.Destroy also accepts a time in seconds
        /// before the object goes.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.destroyQueued) return;
                go.destroyQueued = true;
            }
            else if (pendingDestroy.Contains(obj)) return;
            pendingDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<Transform> tree = go.transform.Subtree();
            if (!go.isAsset)
            {
                foreach (Transform t in tree)
                {
                    if (!t.m_GameObject.activeInHierarchy) continue;
                    foreach (Component c in t.m_GameObject.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) Disable(mb);
                }
                foreach (Transform t in tree)
                    foreach (Component c in t.m_GameObject.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
                        {
                            mb.awoken = false;
                            Messages.Call(mb, "OnDestroy");
                        }
            }
            Transform parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
            foreach (Transform t in tree)
            {
                GameObject g = t.m_GameObject;
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour mb) Forget(mb);
                    c.destroyed = true;
                }
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            GameObject go = c.gameObject;
            if (c is MonoBehaviour mb && IsLive(go))
            {
                if (go.activeInHierarchy) Disable(mb);
                if (mb.awoken)
                {
                    mb.awoken = false;
                    Messages.Call(mb, "OnDestroy");
                }
                Forget(mb);
            }
            go.components.Remove(c);
            c.destroyed = true;
        }

        static void Forget(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            invokes.RemoveAll(i => i.target == mb);
        }

        /// <summary>
        /// Only one-shot calls are queued and there is no repeat interval, so nothing here behaves
        /// like Unity's InvokeRepeating.
        /// </summary>
        internal static void AddInvoke(MonoBehaviour target, string methodName, float time)
        {
            invokes.Add(new PendingInvoke { target = target, methodName = methodName, at = Time.s_Time + time });
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            invokes.RemoveAll(i => i.target == target && i.methodName == methodName);
        }

        internal static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (i.at > Time.s_Time + 1e-5 || !invokes.Remove(i)) continue;
                if (i.target.destroyed) continue;
                if (!Messages.Call(i.target, i.methodName))
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.methodName + " couldn't be called.");
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> copies = new List<Component>();
            Transform root = CopyTree(source.transform, map, copies);
            root.m_GameObject.name = source.name + "(Clone)";
            foreach (Component c in copies) Remap(c, map);
            root.m_LocalPosition = source.transform.position;
            if (position.HasValue) root.m_LocalPosition = position.Value;
            // The rotation argument is stored as the local rotation and is not converted after
            // parenting. For worldPositionStays only the position is kept in world space. Unity
            // treats the rotation argument as world space and also keeps world rotation and scale.
            if (rotation.HasValue) root.m_LocalRotation = rotation.Value;
            if (parent != null)
            {
                Vector3 world = root.m_LocalPosition;
                root.m_Parent = parent;
                parent.m_Children.Add(root);
                root.m_LocalPosition = source.transform.m_LocalPosition;
                if (position.HasValue || worldPositionStays) root.position = world;
                if (parent.m_GameObject.isAsset) MarkAsset(root);
            }
            if (!root.m_GameObject.isAsset && root.m_GameObject.activeInHierarchy) Activate(root.m_GameObject);
            return (Object)map[original];
        }

        static Transform CopyTree(Transform source, Dictionary<object, object> map, List<Component> copies)
        {
            GameObject from = source.m_GameObject;
            GameObject go = new GameObject(true);
            go.name = from.name;
            go.layer = from.layer;
            go.m_ActiveSelf = from.m_ActiveSelf;
            map[from] = go;
            Register(go);
            foreach (Component c in from.components)
            {
                if (c.destroyed) continue;
                Component copy = (Component)c.CloneRaw();
                copy.m_GameObject = go;
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.enableSent = false;
                    mb.started = false;
                }
                go.components.Add(copy);
                map[c] = copy;
                copies.Add(copy);
            }
            Transform t = go.transform;
            t.m_Parent = null;
            t.m_Children = new List<Transform>();
            foreach (Transform child in source.m_Children)
            {
                Transform childCopy = CopyTree(child, map, copies);
                childCopy.m_Parent = t;
                t.m_Children.Add(childCopy);
            }
            return t;
        }

        // points the copy's fields at the copied objects of the tree; fields declared by the engine's own base classes are set by CopyTree
        static void Remap(Component copy, Dictionary<object, object> map)
        {
            for (Type type = copy.GetType(); type != null && !IsCoreType(type); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value == null) continue;
                    if (value is Array array && array.Rank == 1)
                    {
                        Array fresh = (Array)array.Clone();
                        for (int i = 0; i < fresh.Length; i++) fresh.SetValue(Copied(fresh.GetValue(i), map), i);
                        field.SetValue(copy, fresh);
                    }
                    else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList list = (IList)value;
                        IList fresh = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list) fresh.Add(Copied(item, map));
                        field.SetValue(copy, fresh);
                    }
                    else field.SetValue(copy, Copied(value, map));
                }
            }
        }

        // an object of the tree at its copy, an event with its persistent calls pointing there (an event trigger's
        // entries too), anything else as it is
        internal static object Copied(object value, Dictionary<object, object> map)
        {
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            if (value is UnityEventBase unityEvent) return unityEvent.CopyFor(map);
            if (value is EventSystems.EventTrigger.Entry entry)
                return new EventSystems.EventTrigger.Entry { eventID = entry.eventID, callback = (EventSystems.EventTrigger.TriggerEvent)entry.callback.CopyFor(map) };
            // Other values pass through unchanged, so references to objects of the tree held
            // inside a nested serializable class, or in a list of such classes, still point at the
            // originals, whereas Unity's Instantiate remaps those too.
            return value;
        }

        static bool IsCoreType(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)
                || type == typeof(Transform) || type == typeof(RectTransform);
        }

        // the frame loop's phases
        internal static void StartAndUpdate()
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Messages.Call(mb, "Start");
            }
            CallUpdate("Update");
        }

        internal static void CallUpdate(string methodName)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, methodName);
        }

        internal static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.awoken && !mb.destroyed) Messages.Call(mb, "OnApplicationPause", paused);
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isAsset && go.transform.m_Parent == null) DestroyNow(go);
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            Coroutines.Clear();
        }
    }
}
