// Stand-in for Unity's serializer: which fields are serialized (public or [SerializeField], not
// static, readonly or [NonSerialized]), JsonUtility, the values a scene and its prefabs give their
// objects (from JSON under Resources), the blank placeholders for what a scene left unset, and
// Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            // Unity's JsonUtility.FromJson throws for types derived from UnityEngine.Object, such
            // as ScriptableObject, while this stub builds one with ScriptableObject.CreateInstance
            // and fills it from the JSON.
            object target = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type);
            FromJsonOverwrite(json, target);
            return target;
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            if (string.IsNullOrEmpty(json)) throw new ArgumentException("JSON must not be empty");
            new SceneValues(null).Fill(target, JObject.Parse(json));
        }
    }

    public class SceneValues
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        readonly GameObject owner;
        readonly List<(object target, FieldInfo field, int index, string path)> references = new List<(object, FieldInfo, int, string)>();

        public SceneValues(GameObject owner) { this.owner = owner; }

        /// <summary>The fields Unity serializes, base class first.</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] found;
            if (cache.TryGetValue(type, out found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(Fields).Where(f => !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)));
            return cache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return Element(t);
        }
        static bool Element(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Generic class types are refused here. Unity, unlike this stub, serializes fields
            // whose type is a [Serializable] generic class.
            if (t.IsArray || (t.IsGenericType && !t.IsValueType)) return false;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute)) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }
        static bool IsSceneObject(Type t) { return typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject); }
        static bool IsPlainClass(Type t) { return !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !(t.IsGenericType); }

        // ---------------- reading values

        public void Fill(object target, JObject values)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JToken token;
                if (!values.TryGetValue(f.Name, out token)) continue;
                f.SetValue(target, Read(token, f.FieldType, f.GetValue(target), f.Name, target, f, -1));
            }
        }

        object Read(JToken token, Type type, object current, string name, object target, FieldInfo field, int index)
        {
            if (token.Type == JTokenType.Null) return null;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JArray array = (JArray)token;
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                for (int i = 0; i < array.Count; i++) list.Add(null == (object)element ? null : Default(element));
                for (int i = 0; i < array.Count; i++)
                {
                    object old = current is IList && i < ((IList)current).Count ? ((IList)current)[i] : null;
                    list[i] = Read(array[i], element, old, name + i, list, null, i);
                }
                if (!type.IsArray) return list;
                Array result = Array.CreateInstance(element, list.Count);
                list.CopyTo(result, 0);
                // references inside the array are set once it exists
                for (int i = 0; i < references.Count; i++)
                    if (references[i].target == list) references[i] = (result, null, references[i].index, references[i].path);
                return result;
            }
            if (type == typeof(string)) return token.Type == JTokenType.String ? (string)token : token.ToString();
            if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            if (type.IsPrimitive) return token.ToObject(type);
            if (IsSceneObject(type))
            {
                if (token.Type == JTokenType.String)
                {
                    // a prefab under Resources, else an object of the scene by its path
                    string path = (string)token;
                    if (Resources.FindFile(path) != null)
                    {
                        GameObject prefab = Resources.Load<GameObject>(path);
                        return type == typeof(GameObject) ? (object)prefab : prefab.GetComponent(type);
                    }
                    references.Add((target, field, index, path));
                    return current;
                }
                if (owner == null) throw new ArgumentException("scene objects need a scene: " + name);
                return Build((JObject)token, type, name);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (token.Type == JTokenType.String) return Resources.Load((string)token, type);
                return ReadAsset(token.ToString(), type);
            }
            JObject obj = (JObject)token;
            JToken typeName;
            // A "$type" key picks the type to build here. Unity's serializer and JsonUtility keep
            // the field's declared type for plain classes, except under [SerializeReference], and
            // ignore such a key.
            if (obj.TryGetValue("$type", out typeName)) type = FindType((string)typeName);
            object value = current != null && current.GetType() == type ? current : Activator.CreateInstance(type);
            Fill(value, obj);
            return value;
        }

        static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A type by its full or plain name; engine and game objects before other types of that name.</summary>
        public static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            List<Type> candidates = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                candidates.AddRange(all.Where(t => t.FullName == name || t.Name == name));
            }
            found = candidates.FirstOrDefault(t => typeof(Object).IsAssignableFrom(t)) ?? candidates.FirstOrDefault();
            if (found == null) throw new TypeLoadException("no type " + name);
            return types[name] = found;
        }

        /// <summary>A scene object given by value: a child of the owner with that component (or the GameObject).</summary>
        Object Build(JObject values, Type type, string name)
        {
            JToken t;
            if (values.TryGetValue("$type", out t)) type = FindType((string)t);
            GameObject go = new GameObject(values.TryGetValue("$name", out t) ? (string)t : name);
            go.transform.SetParent(owner.transform, false);
            if (values.TryGetValue("$active", out t)) go.activeSelfValue = (bool)t;
            if (values.TryGetValue("$tag", out t)) go.tag = (string)t;
            if (type == typeof(GameObject)) { BuildObject(go, values); return go; }
            Component c = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
            new SceneValues(go).FillAll(c, values);
            if (values.ContainsKey("components") || values.ContainsKey("children")) new SceneValues(go).BuildObject(go, values);
            return c;
        }

        /// <summary>An object description: {"components": {"Type": {values}}, "children": [descriptions]}.</summary>
        internal void BuildObject(GameObject go, JObject description)
        {
            JToken t;
            if (description.TryGetValue("$active", out t)) go.activeSelfValue = (bool)t;
            if (description.TryGetValue("$tag", out t)) go.tag = (string)t;
            if (description.TryGetValue("components", out t))
                foreach (JProperty p in ((JObject)t).Properties())
                {
                    Type type = FindType(p.Name);
                    Component c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
                    new SceneValues(go).FillAll(c, (JObject)p.Value);
                }
            if (description.TryGetValue("children", out t))
                foreach (JObject child in (JArray)t)
                {
                    JToken n;
                    GameObject c = new GameObject(child.TryGetValue("$name", out n) ? (string)n : "child");
                    c.transform.SetParent(go.transform, false);
                    BuildObject(c, child);
                }
        }

        void FillAll(Component c, JObject values)
        {
            Fill(c, values);
            pending.Add(this);
        }

        // ---------------- resolving a scene

        static List<SceneValues> pending = new List<SceneValues>();

        /// <summary>Gives the roots their values, resolves references and fills what was left unset.</summary>
        public static void Apply(string folder, GameObject[] roots)
        {
            pending = new List<SceneValues>();
            foreach (GameObject root in roots)
            {
                string file = Resources.FindFile(folder + "/" + root.name);
                if (file == null) continue;
                JObject values = JObject.Parse(File.ReadAllText(file));
                SceneValues reader = new SceneValues(root);
                bool description = values.ContainsKey("components") || values.ContainsKey("children");
                reader.BuildObject(root, description ? values : new JObject { ["components"] = values });
            }
            ResolveReferences(roots);
            Dictionary<Type, Component> rootComponents = new Dictionary<Type, Component>();
            foreach (GameObject root in roots)
                foreach (GameObject go in Engine.Walk(root))
                    foreach (Component c in go.components)
                        if (!rootComponents.ContainsKey(c.GetType())) rootComponents[c.GetType()] = c;
            foreach (GameObject root in roots) FillUnset(root, rootComponents);
        }

        static void ResolveReferences(GameObject[] roots)
        {
            foreach (SceneValues reader in pending)
                foreach (var r in reader.references)
                {
                    Object found = FindPath(roots, r.path, r.field != null ? r.field.FieldType : ElementType(r.target));
                    if (found == null) throw new ArgumentException("no scene object at " + r.path);
                    if (r.field != null) r.field.SetValue(r.target, found);
                    else ((IList)r.target)[r.index] = found;
                }
            pending.Clear();
        }

        static Type ElementType(object list) { Type t = list.GetType(); return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static Object FindPath(GameObject[] roots, string path, Type type)
        {
            string[] parts = path.Split('/');
            GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
            if (root == null) return null;
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
            if (t == null) return null;
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        /// <summary>What the scene left unset: the scene's component of the field's type, else a blank placeholder.</summary>
        public static void FillUnset(GameObject root, Dictionary<Type, Component> rootComponents)
        {
            foreach (GameObject go in Engine.Walk(root).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && c.GetType().Namespace != "UnityEngine" && c.GetType().Namespace != "UnityEngine.UI")
                        FillObject(c, c.gameObject, rootComponents, new List<Component> { c });
        }

        static void FillObject(object target, GameObject go, Dictionary<Type, Component> rootComponents, List<Component> chain)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object value = f.GetValue(target);
                Type type = f.FieldType;
                if (value == null || (value is Object && (Object)value == null && !(value is Component && ((Component)value).gameObject == null)))
                {
                    if (type == typeof(string)) f.SetValue(target, "");
                    else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType) f.SetValue(target, Activator.CreateInstance(type));
                    else if (IsPlainClass(type) && type.GetConstructor(Type.EmptyTypes) != null) f.SetValue(target, Activator.CreateInstance(type));
                    else f.SetValue(target, Placeholder(type, f.Name, go, rootComponents, chain));
                    value = f.GetValue(target);
                }
                if (value != null && IsPlainClass(value.GetType()) && value.GetType().IsDefined(typeof(SerializableAttribute)))
                    FillObject(value, go, rootComponents, chain);
                else if (value is IList && !(value is Array && ((Array)value).Length == 0))
                    foreach (object item in (IList)value)
                        if (item != null && IsPlainClass(item.GetType()) && item.GetType().IsDefined(typeof(SerializableAttribute)))
                            FillObject(item, go, rootComponents, chain);
            }
        }

        static object Placeholder(Type type, string name, GameObject go, Dictionary<Type, Component> rootComponents, List<Component> chain)
        {
            Component same = rootComponents.Values.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (same != null && type.Namespace != "UnityEngine" && type.Namespace != "UnityEngine.UI") return same;
            Component ancestor = chain.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (ancestor != null && type.Namespace != "UnityEngine" && type.Namespace != "UnityEngine.UI") return ancestor;
            if (type.IsAbstract || type.IsInterface) return null;
            if (type == typeof(GameObject))
            {
                GameObject blank = new GameObject(name);
                blank.transform.SetParent(go.transform, false);
                return blank;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = new GameObject(name);
                holder.transform.SetParent(go.transform, false);
                bool game = type.Namespace != "UnityEngine" && type.Namespace != "UnityEngine.UI";
                // The placeholder for a game script sits on an inactive child object, which Unity,
                // leaving the field null, would never create.
                if (game) holder.activeSelfValue = false;
                Component c = typeof(Transform).IsAssignableFrom(type) ? holder.transform : holder.AddComponent(type);
                if (c is MonoBehaviour && game) FillObject(c, holder, rootComponents, new List<Component>(chain) { c });
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
            return null;
        }

        // ---------------- assets

        /// <summary>An asset from its JSON: a ScriptableObject (or its subclass named by "$type") with its values.</summary>
        public static Object ReadAsset(string json, Type type)
        {
            JObject values = JObject.Parse(json);
            JToken t;
            if (values.TryGetValue("$type", out t)) type = FindType((string)t);
            Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type);
            new SceneValues(null).Fill(asset, values);
            return asset;
        }
    }

    /// <summary>Prefabs under Resources: object descriptions, kept outside the scene until instantiated.</summary>
    public static class Prefabs
    {
        public static GameObject Build(string json)
        {
            JObject description = JObject.Parse(json);
            JToken n;
            GameObject go = new GameObject(description.TryGetValue("$name", out n) ? (string)n : "prefab");
            Engine.MakeAsset(go);
            new SceneValues(go).BuildObject(go, description);
            // what the prefab left unset: its own component of that type, else a placeholder
            Dictionary<Type, Component> own = new Dictionary<Type, Component>();
            foreach (GameObject part in Engine.Walk(go))
                foreach (Component c in part.components)
                    if (!own.ContainsKey(c.GetType())) own[c.GetType()] = c;
            SceneValues.FillUnset(go, own);
            return go;
        }
    }

    /// <summary>Instantiate: a deep copy whose references into the original point at the copy.</summary>
    public static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is ScriptableObject)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(original.GetType());
                foreach (FieldInfo f in SceneValues.SerializedFields(original.GetType())) f.SetValue(copy, Copy(f.GetValue(original), new Dictionary<Object, Object>()));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            Engine.Hold(root, true);
            // worldPositionStays is ignored, and the copy is always parented with its local values
            // kept. Unity's Instantiate, when told to instantiate in world space, keeps the copy's
            // world position instead.
            if (parent != null) root.transform.SetParent(parent, false);
            Engine.Hold(root, false);
            Engine.ActiveChanged(root, false);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            Engine.Hold(copy, true);
            map[source] = copy;
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObjectValue = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                Engine.Hold(cc, false);
                cc.transform.parentValue = copy.transform;
                Engine.roots.Remove(cc);
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).enabledValue = ((Behaviour)from).enabledValue;
            bool engine = from.GetType().Namespace == "UnityEngine" || from.GetType().Namespace == "UnityEngine.UI";
            IEnumerable<FieldInfo> fields = engine ? EngineFields(from.GetType()) : SceneValues.SerializedFields(from.GetType());
            foreach (FieldInfo f in fields) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static IEnumerable<FieldInfo> EngineFields(Type type)
        {
            for (Type t = type; t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && f.Name != "parentValue") yield return f;
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(Copy(item, map));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute)) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(t);
                foreach (FieldInfo f in SceneValues.SerializedFields(t)) f.SetValue(copy, Copy(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
