// Stand-in for Unity's prefab assets: builds an out-of-scene template GameObject from a placeholder
// prefab in JSON ("m_Script", serialized field values, named components, "name", "position",
// "sizeDelta", "active", "children"; fields typed as components or GameObjects not given are filled
// with blank children, or with a component the object or a parent already has). A string names an
// object of the prefab, else a Text's first text or another prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal class PrefabLoader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static readonly HashSet<string> s_Settings = new HashSet<string> { "m_Script", "name", "position", "sizeDelta", "active", "children" };

        private readonly AssetBundle m_Bundle;
        private readonly Dictionary<string, GameObject> m_Named = new Dictionary<string, GameObject>();
        private readonly List<(Component, JsonObject)> m_Values = new List<(Component, JsonObject)>();
        private readonly HashSet<(Component, string)> m_Given = new HashSet<(Component, string)>();

        private PrefabLoader(AssetBundle bundle)
        {
            m_Bundle = bundle;
        }

        internal static GameObject Build(string name, JsonObject spec, AssetBundle bundle)
        {
            PrefabLoader loader = new PrefabLoader(bundle);
            GameObject root = loader.Make(name, spec, null, null);
            for (int i = 0; i < loader.m_Values.Count; i++)
            {
                loader.Assign(loader.m_Values[i].Item1, loader.m_Values[i].Item2);
            }
            loader.FillMissing(root);
            return root;
        }

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in SafeTypes(assembly))
                {
                    if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                    {
                        found = type;
                    }
                }
            }
            s_Types[name] = found;
            return found;
        }

        private static Type[] SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }

        /// <summary>Makes an object from a spec: its components, settings and children; field
        /// values are assigned once the whole tree exists, so names can point anywhere in it.</summary>
        private GameObject Make(string name, JsonObject spec, Transform parent, Type fieldType)
        {
            spec = spec ?? new JsonObject();
            string objectName = spec.TryGetPropertyValue("name", out JsonNode n) ? n.GetValue<string>() : name;
            GameObject go = new GameObject(objectName, false);
            m_Named[objectName] = go;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            if (fieldType != null)
            {
                Add(go, fieldType);
            }
            if (spec.TryGetPropertyValue("m_Script", out JsonNode script))
            {
                Component main = Add(go, Require(script.GetValue<string>()));
                JsonObject values = new JsonObject();
                foreach (KeyValuePair<string, JsonNode> pair in spec)
                {
                    if (!s_Settings.Contains(pair.Key) && !IsComponentKey(pair.Key))
                    {
                        values[pair.Key] = pair.Value?.DeepClone();
                    }
                }
                m_Values.Add((main, values));
            }
            foreach (KeyValuePair<string, JsonNode> pair in spec)
            {
                if (IsComponentKey(pair.Key))
                {
                    m_Values.Add((Add(go, FindType(pair.Key)), pair.Value as JsonObject ?? new JsonObject()));
                }
            }
            RectTransform rect = (RectTransform)go.transform;
            if (spec.TryGetPropertyValue("position", out JsonNode position))
            {
                rect.anchoredPosition = new Vector2(position[0].GetValue<float>(), position[1].GetValue<float>());
            }
            if (spec.TryGetPropertyValue("sizeDelta", out JsonNode size))
            {
                rect.sizeDelta = new Vector2(size[0].GetValue<float>(), size[1].GetValue<float>());
            }
            if (spec.TryGetPropertyValue("active", out JsonNode active))
            {
                go.m_ActiveSelf = active.GetValue<bool>();
            }
            if (spec.TryGetPropertyValue("children", out JsonNode children))
            {
                foreach (JsonNode child in (JsonArray)children)
                {
                    Make("GameObject", child as JsonObject, go.transform, null);
                }
            }
            return go;
        }

        private static bool IsComponentKey(string key) => !s_Settings.Contains(key) && char.IsUpper(key[0]) && FindType(key) != null;

        private static Type Require(string name)
        {
            Type type = FindType(name);
            if (type == null)
            {
                throw new InvalidOperationException("Prefab script not found: " + name);
            }
            return type;
        }

        /// <summary>Gets or adds a component; abstract graphics become Images.</summary>
        private static Component Add(GameObject go, Type type)
        {
            if (type == typeof(GameObject))
            {
                return go.transform;
            }
            Component existing = go.GetComponent(type);
            if (existing != null)
            {
                return existing;
            }
            // Unity's AddComponent refuses an abstract type and returns null. This stub instead
            // adds an Image for any abstract type, and also for Graphic and MaskableGraphic.
            return go.AddComponentInternal(type.IsAbstract || type == typeof(UI.Graphic) || type == typeof(UI.MaskableGraphic) ? typeof(UI.Image) : type);
        }

        private void Assign(Component component, JsonObject values)
        {
            foreach (KeyValuePair<string, JsonNode> pair in values)
            {
                FieldInfo field = component.GetType().GetField(pair.Key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    m_Given.Add((component, pair.Key));
                    field.SetValue(component, Convert(pair.Value, field.FieldType, component.gameObject, pair.Key, field.GetValue(component)));
                    continue;
                }
                PropertyInfo property = component.GetType().GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite)
                {
                    throw new InvalidOperationException("Prefab field not found: " + component.GetType().Name + "." + pair.Key);
                }
                property.SetValue(component, Convert(pair.Value, property.PropertyType, component.gameObject, pair.Key, null));
            }
        }

        private static bool IsReference(Type type) => type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);

        private static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;

        private object Convert(JsonNode node, Type type, GameObject owner, string name, object existing)
        {
            Type element = ElementType(type);
            if (element != null && IsReference(element))
            {
                List<object> items = new List<object>();
                if (node is JsonValue count && count.GetValue<JsonElement>().ValueKind == JsonValueKind.Number)
                {
                    for (int i = 0; i < count.GetValue<int>(); i++)
                    {
                        items.Add(Reference(null, element, owner, name + "[" + i + "]"));
                    }
                }
                else
                {
                    JsonArray array = (JsonArray)node;
                    for (int i = 0; i < array.Count; i++)
                    {
                        items.Add(Reference(array[i], element, owner, name + "[" + i + "]"));
                    }
                }
                if (type.IsArray)
                {
                    Array result = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        result.SetValue(items[i], i);
                    }
                    return result;
                }
                IList list = (IList)Activator.CreateInstance(type);
                items.ForEach(item => list.Add(item));
                return list;
            }
            if (IsReference(type))
            {
                return Reference(node, type, owner, name);
            }
            return Serialization.Read(node, type, existing);
        }

        /// <summary>A blank child (null or a number), a text or a named object or prefab (a
        /// string), or a child made from a spec (an object).</summary>
        private object Reference(JsonNode node, Type type, GameObject owner, string name)
        {
            GameObject target;
            if (node is JsonObject spec)
            {
                target = Make(name, spec, owner.transform, type);
                for (int i = 0; i < m_Values.Count; i++)
                {
                    if (m_Values[i].Item1.gameObject == target)
                    {
                        Assign(m_Values[i].Item1, m_Values[i].Item2);
                        m_Values.RemoveAt(i--);
                    }
                }
            }
            else if (node is JsonValue value && value.GetValue<JsonElement>().ValueKind == JsonValueKind.String)
            {
                string text = value.GetValue<string>();
                if (m_Named.TryGetValue(text, out target))
                {
                    Add(target, type);
                }
                else if (type == typeof(UI.Text))
                {
                    target = Make(name, null, owner.transform, type);
                    target.GetComponent<UI.Text>().text = text;
                }
                else if (type == typeof(GameObject) && m_Bundle.LoadAsset<GameObject>(text) is GameObject prefab)
                {
                    return prefab;
                }
                else
                {
                    throw new InvalidOperationException("Prefab reference not found: " + text);
                }
            }
            else if (node == null || node is JsonValue)
            {
                target = Make(name, null, owner.transform, type);
            }
            else
            {
                throw new InvalidOperationException("Prefab value not understood for " + name);
            }
            if (type == typeof(GameObject))
            {
                return target;
            }
            return target.GetComponent(type.IsAbstract || type == typeof(UI.Graphic) || type == typeof(UI.MaskableGraphic) ? typeof(UI.Graphic) : type);
        }

        /// <summary>Fields of the game's components typed as a component or GameObject that the
        /// prefab left out: a component the object or a parent has, or else a blank child.</summary>
        private void FillMissing(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Engine.CollectSubtree(root, all);
            for (int index = 0; index < all.Count; index++)
            {
                GameObject go = all[index];
                foreach (Component component in go.m_Components.ToArray())
                {
                    if (component.GetType().Assembly == typeof(PrefabLoader).Assembly)
                    {
                        continue;
                    }
                    foreach (FieldInfo field in Serialization.SerializedFields(component.GetType(), true))
                    {
                        if (!IsReference(field.FieldType) || m_Given.Contains((component, field.Name)) || !Object.IsNull((Object)field.GetValue(component)))
                        {
                            continue;
                        }
                        // Unity leaves a component or GameObject field that the prefab does not
                        // set as null. This stub fills it instead: first with a matching component
                        // found on the object or one of its parents (except for GameObject and
                        // Transform fields), and otherwise with a new blank child named after the
                        // field.
                        object value = null;
                        if (field.FieldType != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(field.FieldType))
                        {
                            for (Transform t = go.transform; t != null && value == null; t = t.m_Parent)
                            {
                                value = t.gameObject.GetComponent(field.FieldType);
                            }
                        }
                        if (value == null)
                        {
                            GameObject child = Make(field.Name, null, go.transform, field.FieldType);
                            all.Add(child);
                            value = field.FieldType == typeof(GameObject) ? child : (object)child.GetComponent(field.FieldType.IsAbstract ? typeof(UI.Graphic) : field.FieldType);
                        }
                        field.SetValue(component, value);
                    }
                }
            }
        }
    }
}
