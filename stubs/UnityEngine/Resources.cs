// Stand-in for the Unity engine: Resources.Load from the resources folder (TextAsset, prefab descriptions, ScriptableObjects, blank placeholders).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The resources folder (set by EngineHost.Boot).</summary>
        internal static string s_Root = "Resources";
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, string> s_Files = new Dictionary<string, string>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type asked = systemTypeInstance ?? typeof(Object);
            if (string.IsNullOrEmpty(path)) return null;
            if (!s_Files.TryGetValue(path, out string file)) s_Files[path] = file = FindFile(path);
            if (file == null) return null;
            // Unless a TextAsset is asked for, this stub reads a .json file as a prefab or
            // ScriptableObject description, cached once per file; Unity loads any .json under
            // Resources as a TextAsset.
            string key = file.EndsWith(".json", StringComparison.OrdinalIgnoreCase) && asked != typeof(TextAsset) ? file : file + "|" + asked.FullName;
            if (key == file && s_Cache.TryGetValue(key, out Object json) && json != null)
                return json is GameObject jgo && typeof(Component).IsAssignableFrom(asked) ? jgo.GetComponent(asked) : asked.IsInstanceOfType(json) ? json : null;
            if (s_Cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object asset = LoadFile(file, key == file ? typeof(Object) : asked);
            if (asset == null) return null;
            s_Cache[key] = asset;
            return key == file ? Load(path, asked) : asset;
        }

        private static Object LoadFile(string file, Type asked)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".csv" || ext == ".txt" || (ext == ".json" && asked == typeof(TextAsset)))
            {
                if (!asked.IsAssignableFrom(typeof(TextAsset))) return null;
                return new TextAsset(File.ReadAllText(file).TrimStart('\uFEFF')) { name = name };
            }
            if (ext == ".json")
            {
                Object a = PrefabLoader.Load(File.ReadAllText(file), name);
                if (a is GameObject go && typeof(Component).IsAssignableFrom(asked)) return go.GetComponent(asked);
                return asked.IsInstanceOfType(a) ? a : null;
            }
            // This stub turns files other than .csv, .txt and .json into blank assets named after
            // the file and reads nothing from them; Unity imports their content, such as a clip's
            // samples or an image's pixels.
            return Placeholder(asked, ext, name);
        }

        /// <summary>A blank asset of the asked type, named after the file.</summary>
        private static Object Placeholder(Type asked, string ext, string name)
        {
            Type t = asked;
            if (t == typeof(Object) || t.IsAbstract)
            {
                string byExt = ext == ".ogg" || ext == ".wav" || ext == ".mp3" ? "UnityEngine.AudioClip"
                    : ext == ".mat" ? "UnityEngine.Material"
                    : ext == ".png" || ext == ".jpg" || ext == ".tga" ? "UnityEngine.Texture2D"
                    : ext == ".prefab" ? "UnityEngine.GameObject" : null;
                Type et = byExt != null ? typeof(Object).Assembly.GetType(byExt) : null;
                t = et != null && asked.IsAssignableFrom(et) ? et
                    : typeof(Object).Assembly.GetTypes().FirstOrDefault(x => asked.IsAssignableFrom(x) && !x.IsAbstract && x != typeof(Object));
            }
            // Asking for a Component type from such a file gives null in this stub, while Unity
            // gives that component from the root of a prefab asset.
            if (t == null || typeof(Component).IsAssignableFrom(t)) return null;
            Object o = t == typeof(GameObject) ? new GameObject(name, true) : (Object)CreateBlank(t);
            o.name = name;
            return o;
        }

        internal static object CreateBlank(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Text of a file under the resources folder (path with extension), or null.</summary>
        internal static string ReadText(string relativePath)
        {
            string dir = FindDir(Path.GetDirectoryName(relativePath));
            if (dir == null) return null;
            string f = Directory.GetFiles(dir).FirstOrDefault(x => string.Equals(Path.GetFileName(x), Path.GetFileName(relativePath), StringComparison.OrdinalIgnoreCase));
            return f == null ? null : File.ReadAllText(f).TrimStart('\uFEFF');
        }

        /// <summary>The file for a Resources path (no extension; case-insensitive like Unity): .csv/.txt/.json first, then any other.</summary>
        private static string FindFile(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            int slash = path.LastIndexOf('/');
            string dir = FindDir(slash < 0 ? "" : path.Substring(0, slash));
            if (dir == null) return null;
            string leaf = slash < 0 ? path : path.Substring(slash + 1);
            string[] matches = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase)).ToArray();
            string[] order = { ".csv", ".txt", ".json" };
            return matches.OrderBy(f => Path.GetFileNameWithoutExtension(f) == leaf ? 0 : 1)
                .ThenBy(f => { int i = Array.IndexOf(order, Path.GetExtension(f).ToLowerInvariant()); return i < 0 ? 9 : i; })
                .FirstOrDefault();
        }

        private static string FindDir(string rel)
        {
            string dir = s_Root;
            if (!Directory.Exists(dir)) return null;
            foreach (string part in (rel ?? "").Replace('\\', '/').Split('/'))
            {
                if (part.Length == 0) continue;
                string exact = Path.Combine(dir, part);
                if (Directory.Exists(exact)) { dir = exact; continue; }
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        internal static void EngineReset() { s_Cache.Clear(); s_Files.Clear(); }
    }

    /// <summary>Reads prefab descriptions and ScriptableObject descriptions (JSON) into assets.
    /// A prefab: { "name", "active", "tag", "layer", "components": [ { "type": class name, "enabled",
    /// "fields": { field or property: value } } ], "children": [ prefab... ] } (the Transform is implicit;
    /// list "RectTransform" to have one). A value is a number, string, enum name, bool, array, or an
    /// object for a struct / [Serializable] class; "#path" names an object of the same prefab by child
    /// path from the root (or from the component's own object), as a GameObject or the field's component
    /// type; "@path" is an asset loaded by Resources path. A ScriptableObject: { "type", "fields" }.</summary>
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static bool s_AssembliesLoaded;

        internal static Object Load(string json, string fileName)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("type", out JsonElement typeName) && !root.TryGetProperty("components", out _))
                {
                    Type t = FindType(typeName.GetString(), typeof(ScriptableObject));
                    if (t == null) { Debug.LogError("Resources: no ScriptableObject type " + typeName.GetString()); return null; }
                    ScriptableObject so = ScriptableObject.CreateInstance(t);
                    so.name = fileName;
                    if (root.TryGetProperty("fields", out JsonElement f)) SetFields(so, f, null, null);
                    return so;
                }
                var pending = new List<KeyValuePair<object, JsonElement>>();
                GameObject go = BuildNode(root, fileName, null, pending);
                foreach (var p in pending) SetFields(p.Key, p.Value, go, ((Component)p.Key).gameObject);
                return go;
            }
        }

        private static GameObject BuildNode(JsonElement e, string defaultName, Transform parent, List<KeyValuePair<object, JsonElement>> pending)
        {
            string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            GameObject go = new GameObject(name, true);
            if (e.TryGetProperty("active", out JsonElement a) && a.ValueKind == JsonValueKind.False) go.m_ActiveSelf = false;
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            HashSet<Component> claimed = new HashSet<Component>();
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string typeName = ce.GetProperty("type").GetString();
                    Type t = typeName == "Transform" ? typeof(Transform) : FindType(typeName, typeof(Component));
                    if (t == null) { Debug.LogError("Prefab " + name + ": no component type " + typeName); continue; }
                    Component c = go.components.FirstOrDefault(x => x.GetType() == t && !claimed.Contains(x)) ?? go.AddComponent(t);
                    claimed.Add(c);
                    if (ce.TryGetProperty("enabled", out JsonElement en) && en.ValueKind == JsonValueKind.False && c is Behaviour b) b.enabled = false;
                    if (ce.TryGetProperty("fields", out JsonElement f)) pending.Add(new KeyValuePair<object, JsonElement>(c, f));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement ch in children.EnumerateArray()) BuildNode(ch, "GameObject", go.transform, pending);
            return go;
        }

        /// <summary>Sets the named fields (any visibility) or settable properties of target.</summary>
        internal static void SetFields(object target, JsonElement fields, GameObject root, GameObject self)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                MemberInfo m = FindMember(target.GetType(), p.Name);
                if (m == null) { Debug.LogError("Resources: " + target.GetType().Name + " has no field " + p.Name); continue; }
                try
                {
                    if (m is FieldInfo fi) fi.SetValue(target, Convert(p.Value, fi.FieldType, root, self));
                    else { PropertyInfo pi = (PropertyInfo)m; pi.SetValue(target, Convert(p.Value, pi.PropertyType, root, self)); }
                }
                catch (Exception ex) { Debug.LogError("Resources: can't set " + target.GetType().Name + "." + p.Name + ": " + (ex.InnerException ?? ex).Message); }
            }
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null) return f;
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        private static object Convert(JsonElement v, Type type, GameObject root, GameObject self)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            Type under = Nullable.GetUnderlyingType(type);
            if (under != null) type = under;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                return System.Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type)) return ResolveObject(v.GetString(), type, root, self);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (v.ValueKind != JsonValueKind.Array) throw new FormatException("array expected");
                Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] items = v.EnumerateArray().Select(x => Convert(x, elem, root, self)).ToArray();
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(elem, items.Length);
                    for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object o in items) list.Add(o);
                return list;
            }
            object inst = Resources.CreateBlank(type);
            if (v.ValueKind == JsonValueKind.Object) SetFields(inst, v, root, self);
            else if (v.ValueKind == JsonValueKind.Array)
            {
                // [x, y, z] for Vector3, [r, g, b, a] for Color: the fields in declaration order
                FieldInfo[] fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) { if (i < fs.Length) fs[i].SetValue(inst, Convert(x, fs[i].FieldType, root, self)); i++; }
            }
            return inst;
        }

        /// <summary>'#path' = object of the prefab by child path from the root (or, failing that, from the
        /// component's own object; '#' alone = the root, or the own object), '@path' or a plain path = Resources asset.</summary>
        private static Object ResolveObject(string s, Type type, GameObject root, GameObject self)
        {
            if (s == null) return null;
            if (s.StartsWith("#"))
            {
                if (root == null) { Debug.LogError("Resources: '" + s + "' outside a prefab"); return null; }
                string path = s.Substring(1).Trim('/');
                Object found = FindInPrefab(root, path, type) ?? (self != null && self != root ? FindInPrefab(self, path, type) : null);
                if (found == null) Debug.LogError("Prefab " + root.name + ": no " + type.Name + " at " + s + (self != null ? " (from " + self.name + ")" : ""));
                return found;
            }
            Object a = Resources.Load(s.StartsWith("@") ? s.Substring(1) : s, type);
            if (a == null) Debug.LogError("Resources: no asset " + s + " of type " + type.Name);
            return a;
        }

        private static Object FindInPrefab(GameObject from, string path, Type type)
        {
            Transform t = path.Length == 0 ? from.transform : from.transform.Find(path);
            if (t == null) return null;
            if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        /// <summary>A type by short or full name from the loaded assemblies (the program's folder's assemblies are loaded once if needed).</summary>
        internal static Type FindType(string name, Type baseType)
        {
            string key = baseType.FullName + "|" + name;
            if (s_Types.TryGetValue(key, out Type found)) return found;
            found = Search(name, baseType);
            if (found == null && !s_AssembliesLoaded)
            {
                s_AssembliesLoaded = true;
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
                }
                found = Search(name, baseType);
            }
            s_Types[key] = found;
            return found;
        }

        private static Type Search(string name, Type baseType)
        {
            List<Type> hits = new List<Type>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    if ((t.FullName == name || t.Name == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract) hits.Add(t);
            }
            Type exact = hits.FirstOrDefault(t => t.FullName == name);
            if (exact != null) return exact;
            if (hits.Count > 1) Debug.LogWarning("Resources: type name " + name + " is ambiguous; taking " + hits[0].FullName);
            return hits.FirstOrDefault();
        }
    }
}
