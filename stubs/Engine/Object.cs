// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform): plain in-memory objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
  /// <summary>Base of every engine object; a destroyed one compares equal to null.</summary>
  public class Object {
    internal static readonly List<Object> all = new List<Object>(), doomed = new List<Object>();
    const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Assembly engine = typeof(Object).Assembly;
    static readonly Dictionary<(Type, string), MethodInfo> found = new Dictionary<(Type, string), MethodInfo>();
    static int lastId;
    int id;
    string ownName = "";
    internal bool destroyed;

    public Object() { register(); }
    void register() { id = ++lastId; all.Add(this); }

    internal virtual Object nameHolder => this;
    public string name { get => nameHolder.ownName; set => nameHolder.ownName = value; }
    public HideFlags hideFlags { get; set; }
    public int GetInstanceID() => id;
    public override int GetHashCode() => id;
    public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
    public override string ToString() => $"{name} ({GetType().FullName})";

    static bool dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object x, Object y) => dead(x) || dead(y) ? dead(x) && dead(y) : ReferenceEquals(x, y);
    public static bool operator !=(Object x, Object y) => !(x == y);
    public static implicit operator bool(Object exists) => !dead(exists);

    /// <summary>Destroyed at the end of the current frame.</summary>
    public static void Destroy(Object obj) { if (!dead(obj) && !doomed.Contains(obj)) doomed.Add(obj); }
    public static void DestroyImmediate(Object obj) => kill(obj);
    /// <summary>
    /// This does nothing in this stub, unlike Unity, where the object is kept when another scene
    /// loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) {}

    /// <summary>Live objects of type T; components and GameObjects only if active.</summary>
    public static T[] FindObjectsOfType<T>() where T : Object =>
      all.OfType<T>().Where(o => !o.destroyed && (o as GameObject ?? (o as Component)?.go)?.activeInHierarchy != false).ToArray();

    public static T Instantiate<T>(T original) where T : Object => (T)copy(original, null, true, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)copy(original, parent, false, null);
    public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
      (T)copy(original, parent, instantiateInWorldSpace, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)copy(original, null, true, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
      (T)copy(original, parent, true, position, rotation);

    /// <summary>Clones an object, or the whole hierarchy of a GameObject or component, as Unity does.</summary>
    static Object copy(Object original, Transform parent, bool world, Vector3? position, Quaternion rotation = default(Quaternion)) {
      if (dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
      var map = new Dictionary<Object, Object>();
      var src = original as GameObject ?? (original as Component)?.go;
      if (src == null) {
        var o = original is Material m ? new Material(m) : (Object)create(original.GetType());
        fill(original, o, original.GetType(), map, 0);
        o.name = original.name + "(Clone)";
        if (o is ScriptableObject) { send(o, "Awake"); send(o, "OnEnable"); }
        return o;
      }
      var root = src.clone(map);
      foreach (var pair in map) if (pair.Key is Component) fill(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
      root.name = src.name + "(Clone)";
      root.transform.attach(parent);
      if (position != null || parent == null || world) root.transform.position = position ?? src.transform.position;
      if (position != null) root.transform.localRotation = rotation;
      root.refresh();
      return map[original];
    }

    internal static object create(Type t) {
      var o = t.GetConstructor(members & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
        ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
      if (o is Object u && u.id == 0) u.register();
      return o;
    }

    /// <summary>Copies the fields Unity would serialize (engine data, public or [SerializeField]) from src to dst.</summary>
    static void fill(object src, object dst, Type t, Dictionary<Object, Object> map, int depth) {
      for (; t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
        foreach (var f in t.GetFields(members))
          if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && serializable(f.FieldType)
              && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == engine))
            f.SetValue(dst, dupe(f.GetValue(src), map, depth));
    }

    static bool isList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    static bool serializable(Type t) =>
      t.IsArray ? serializable(t.GetElementType()) : isList(t) ? serializable(t.GetGenericArguments()[0])
      : t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == engine || typeof(Object).IsAssignableFrom(t)
        || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

    /// <summary>A copy of a serialized value: objects in the clone remapped, [Serializable] data deep-copied.</summary>
    static object dupe(object v, Dictionary<Object, Object> map, int depth) {
      if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
      var t = v?.GetType();
      if (v is Array a) {
        var r = Array.CreateInstance(t.GetElementType(), a.Length);
        for (var i = 0; i < a.Length; i++) r.SetValue(dupe(a.GetValue(i), map, depth), i);
        return r;
      }
      if (t != null && isList(t)) {
        var r = (IList)Activator.CreateInstance(t);
        foreach (var x in (IList)v) r.Add(dupe(x, map, depth));
        return r;
      }
      if (t == null || t.IsPrimitive || v is string || depth > 9 || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
      var c = t.IsValueType ? v : create(t);
      fill(v, c, t, map, depth + 1);
      return c;
    }

    internal static void kill(Object o) {
      if (dead(o) || o is Transform) return;
      if (o is GameObject g) {
        var tree = g.tree().ToList();
        foreach (var x in tree) foreach (var c in x.components.ToArray()) c.end();
        g.transform.attach(null);
        foreach (var x in tree) { x.destroyed = true; x.components.ForEach(c => c.destroyed = true); }
        return;
      }
      if (o is Component k) { k.end(); k.go.components.Remove(k); }
      else if (o is ScriptableObject) { send(o, "OnDisable"); send(o, "OnDestroy"); }
      o.destroyed = true;
    }

    internal static MethodInfo method(Type type, string name, int arity) {
      MethodInfo m = null;
      for (var t = type; m == null && t != null; t = t.BaseType)
        m = t.GetMethods(members).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arity);
      return m;
    }

    internal static object invoke(MethodInfo m, object target, object[] args) {
      try { return m.Invoke(target, args); }
      catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
    }

    /// <summary>Calls a Unity message (Awake, Update, ...) if the script declares it.</summary>
    internal static void send(Object target, string message, params object[] args) {
      if (!(target is MonoBehaviour) && !(target is ScriptableObject)) return;
      var key = (target.GetType(), message);
      if (!found.TryGetValue(key, out var m)) found[key] = m = method(key.Item1, message, args.Length);
      if (m != null) invoke(m, target, args);
    }
  }

  /// <summary>A scene object: a Transform plus components.</summary>
  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    bool self = true;

    public GameObject() : this("New Game Object") {}
    public GameObject(string name, params Type[] components) {
      this.name = name;
      add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
      foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }

    /// <summary>
    /// Any int is kept here, unlike Unity, which accepts only layers 0 to 31.
    /// </summary>
    public int layer { get; set; }
    /// <summary>
    /// Any string is accepted here, unlike Unity, which throws when the tag is not defined.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    public GameObject gameObject => this;
    public Transform transform => (Transform)components[0];
    public bool activeSelf => self;
    public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) { if (self != value) { self = value; refresh(); } }

    /// <summary>Awake, OnEnable or OnDisable below, as active states now say.</summary>
    internal void refresh() {
      foreach (var c in components.ToArray()) (c as Behaviour)?.sync();
      foreach (var ch in transform.children.ToArray()) ch.gameObject.refresh();
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType) {
      foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
        if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
      if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(componentType)) rect();
      var c = (Component)create(componentType);
      add(c);
      (c as Behaviour)?.sync();
      return c;
    }

    void add(Component c) { c.go = this; components.Add(c); }

    /// <summary>UI objects have a RectTransform.</summary>
    void rect() {
      var t = transform;
      if (t is RectTransform) return;
      var r = new RectTransform { go = this, parentT = t.parentT, localPosition = t.localPosition, localScale = t.localScale };
      if (t.parentT != null) t.parentT.children[t.GetSiblingIndex()] = r;
      foreach (var ch in t.children) (ch.parentT = r).children.Add(ch);
      components[0] = r;
      t.destroyed = true;
    }

    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
      tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    internal IEnumerable<GameObject> tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.tree()));

    /// <summary>An unactivated copy of this hierarchy; map gets each original and its copy.</summary>
    internal GameObject clone(Dictionary<Object, Object> map) {
      var g = new GameObject(name, transform.GetType()) { layer = layer, tag = tag, hideFlags = hideFlags, self = self };
      map[this] = g;
      map[transform] = g.transform;
      foreach (var c in components.Skip(1)) g.add((Component)(map[c] = (Object)create(c.GetType())));
      foreach (var ch in transform.children) ch.gameObject.clone(map).transform.attach(g.transform);
      return g;
    }
  }

  /// <summary>Something attached to a GameObject.</summary>
  public class Component : Object {
    [NonSerialized] internal GameObject go;
    internal override Object nameHolder => (Object)go ?? this;
    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public string tag { get => go.tag; set => go.tag = value; }
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    internal virtual void end() {}
  }

  /// <summary>Place in the hierarchy; positions compose by translation only.</summary>
  public class Transform : Component, IEnumerable {
    [NonSerialized] internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    public Vector3 position {
      // Parent rotation and scale are ignored here, unlike Unity, where the world position goes
      // through both.
      get => parentT == null ? localPosition : parentT.position + localPosition;
      set => localPosition = parentT == null ? value : value - parentT.position;
    }
    public Transform parent { get => parentT; set => SetParent(value); }
    public void SetParent(Transform parent) => SetParent(parent, true);
    public void SetParent(Transform parent, bool worldPositionStays) {
      var w = position;
      attach(parent);
      if (worldPositionStays) position = w;
      go.refresh();
    }
    internal void attach(Transform p) { parentT?.children.Remove(this); parentT = p; p?.children.Add(this); }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// A root gives 0 here, unlike Unity, which gives its place among the scene's root objects.
    /// </summary>
    public int GetSiblingIndex() => parentT?.children.IndexOf(this) ?? 0;
    public void SetSiblingIndex(int index) {
      var l = parentT?.children;
      if (l == null) return;
      l.Remove(this);
      l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
    }
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
  }

  /// <summary>A UI Transform: a size around a centre pivot; anchoredPosition is the local position.</summary>
  public sealed class RectTransform : Transform {
    Vector2 size;
    public Rect rect => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
    /// <summary>
    /// This is the plain local position here, unlike Unity, which measures it from the anchors'
    /// reference point.
    /// </summary>
    public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    public Vector2 sizeDelta {
      get => size;
      set {
        if (value.x == size.x && value.y == size.y) return;
        size = value;
        foreach (var c in go.components.ToArray()) if (c is MonoBehaviour m && m.live) send(m, "OnRectTransformDimensionsChange");
      }
    }
  }
}
