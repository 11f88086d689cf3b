// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): hierarchies, components, activation, instantiation by copy, deferred destroy and
// messages found by name. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        DontRequireReceiver = 1,
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;

        public RequireComponent(Type type)
        {
            m_Type = type;
        }
    }

    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = string.Empty;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Any Object that is neither a GameObject nor a Component fails this cast with
            // InvalidCastException, unlike Unity, which can also instantiate other kinds of
            // Object.
            GameObject source = original is GameObject go ? go : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CopyHierarchy(source, null, map);
            copy.name = source.name + "(Clone)";
            Cloner.CopyFields(map);
            copy.EnterScene();
            return map[original];
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.QueueDestroy(obj);
            }
        }

    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponentInternal(type);
            }
            EnterScene();
        }

        /// <summary>An object made outside the scene: a prefab template or a copy being built.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform as its first component, and transform depends on
            // that slot. Unity gives a plain GameObject an ordinary Transform.
            m_Components.Add(new RectTransform { m_GameObject = this });
            if (inScene)
            {
                EnterScene();
            }
        }

        public Transform transform => (Transform)m_Components[0];

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_InScene || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = transform.m_Parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            List<GameObject> before = Engine.ActiveSubtree(this);
            m_ActiveSelf = value;
            Engine.ApplyActivation(this, before);
        }

        /// <summary>Puts this hierarchy into the scene and wakes its active objects.</summary>
        internal void EnterScene()
        {
            List<GameObject> all = new List<GameObject>();
            Engine.CollectSubtree(this, all);
            foreach (GameObject go in all)
            {
                go.m_InScene = true;
                Engine.Register(go);
            }
            Engine.ApplyActivation(this, new List<GameObject>());
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = AddComponentInternal(type);
            if (activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        internal Component AddComponentInternal(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.m_Type) == null)
                {
                    // An abstract required type is met by adding a UI.Image, unlike Unity, which
                    // cannot add an abstract component.
                    Type made = required.m_Type.IsAbstract ? typeof(UI.Image) : required.m_Type;
                    AddComponentInternal(made);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            Serialization.SetDefaults(component);
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Calls the method of that name, public or not, with no parameter or with value, on every
        /// MonoBehaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo method = Engine.FindMessage(c.GetType(), methodName, true);
                // A method that is not found is skipped without a word, whatever options says,
                // unlike Unity, which logs an error when a receiver is required.
                if (method == null)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? new object[0] : new object[] { value };
                if (parameters.Length == 1 && value != null && !parameters[0].ParameterType.IsInstanceOfType(value))
                {
                    Debug.LogError(string.Format("Failed to call function {0} of class {1}: the parameter is a {2}", methodName, c.GetType().Name, value.GetType().Name));
                    continue;
                }
                Engine.Invoke(c, method, args);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public override string name
        {
            get => m_GameObject.name;
            set => m_GameObject.name = value;
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.activeInHierarchy && Engine.IsAwake(this))
                {
                    Engine.SendSimple(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", name));
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_Stopped = true;
            }
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

    }

    /// <summary>Copies a hierarchy as Instantiate does: new components, serialized fields copied,
    /// references inside the copy pointing at the copies.</summary>
    internal static class Cloner
    {
        internal static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component original = source.m_Components[i];
                if (original.m_Destroyed)
                {
                    continue;
                }
                Component component = (Component)Activator.CreateInstance(original.GetType(), true);
                component.m_GameObject = copy;
                if (original is Behaviour behaviour)
                {
                    ((Behaviour)component).m_Enabled = behaviour.m_Enabled;
                }
                copy.m_Components.Add(component);
                map[original] = component;
            }
            Transform from = source.transform;
            Transform to = copy.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (parent != null)
            {
                copy.transform.m_Parent = parent;
                parent.m_Children.Add(copy.transform);
            }
            foreach (Transform child in source.transform.m_Children)
            {
                if (!child.gameObject.m_Destroyed)
                {
                    CopyHierarchy(child.gameObject, copy.transform, map);
                }
            }
            return copy;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    foreach (FieldInfo field in Serialization.SerializedFields(pair.Key.GetType(), true))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), field.FieldType, map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is string || type.IsPrimitive || type.IsEnum || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Array array)
            {
                Type element = array.GetType().GetElementType();
                Array result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), element, map), i);
                }
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                Type element = value.GetType().GetGenericArguments()[0];
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, element, map));
                }
                return result;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object result = Serialization.Create(value.GetType());
                foreach (FieldInfo field in Serialization.SerializedFields(value.GetType(), true))
                {
                    field.SetValue(result, CopyValue(field.GetValue(value), field.FieldType, map));
                }
                return result;
            }
            return null;
        }
    }
}
