// Stand-in for Unity's rendering, audio and 2D physics types: data only; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class Renderer : Component {
    [NonSerialized] Material own;
    public Material sharedMaterial { get; set; }
    /// <summary>This renderer's own copy of the shared material, made on first read.</summary>
    public Material material {
      get {
        var s = sharedMaterial;
        if (s == null || s == own) return s;
        return sharedMaterial = own = new Material(s) { name = s.name + " (Instance)" };
      }
    }
    public bool enabled { get; set; } = true;
    public int sortingOrder { get; set; }
    public int sortingLayerID { get; set; }
  }

  public class SpriteRenderer : Renderer {
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
  }

  public class MeshRenderer : Renderer {}

  public class MeshFilter : Component {
    public Mesh sharedMesh { get; set; }
    /// <summary>
    /// Reading mesh here returns the shared mesh itself, so edits reach every filter that uses it.
    /// Unity instead gives this filter its own copy of the shared mesh on first read.
    /// </summary>
    public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
  }

  public class Material : Object {
    readonly Dictionary<int, float> floats = new Dictionary<int, float>();
    readonly Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
    public Material(Shader shader) { this.shader = shader; }
    public Material(Material source) {
      name = source.name;
      shader = source.shader;
      color = source.color;
      mainTexture = source.mainTexture;
      mainTextureOffset = source.mainTextureOffset;
      mainTextureScale = source.mainTextureScale;
      foreach (var p in source.floats) floats[p.Key] = p.Value;
      foreach (var p in source.vectors) vectors[p.Key] = p.Value;
    }
    public Shader shader { get; set; }
    public Color color { get; set; } = Color.white;
    public Texture mainTexture { get; set; }
    public Vector2 mainTextureOffset { get; set; }
    public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
    public void SetFloat(int nameID, float value) => floats[nameID] = value;
    public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var v) ? v : 0;
    public void SetVector(int nameID, Vector4 value) => vectors[nameID] = value;
    public Vector4 GetVector(int nameID) => vectors.TryGetValue(nameID, out var v) ? v : default(Vector4);
  }

  public sealed class Shader : Object {
    static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
    Shader() {}
    /// <summary>
    /// Any name gives a new shader here, never null. Unity returns null for a shader it cannot
    /// find.
    /// </summary>
    public static Shader Find(string name) => new Shader { name = name };
    /// <summary>The same id for the same name.</summary>
    public static int PropertyToID(string name) {
      if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
      return id;
    }
  }

  public sealed class Mesh : Object {
    public Mesh() { Clear(); }
    public Vector3[] vertices { get; set; }
    public int[] triangles { get; set; }
    public Vector2[] uv { get; set; }
    public Color32[] colors32 { get; set; }
    public void Clear() {
      vertices = new Vector3[0];
      triangles = new int[0];
      uv = new Vector2[0];
      colors32 = new Color32[0];
    }
  }

  public class Texture : Object {
    public int width { get; set; }
    public int height { get; set; }
  }

  public sealed class Texture2D : Texture {
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
  }

  /// <summary>A textured quad cut from a texture.</summary>
  public sealed class Sprite : Object {
    Sprite() {}
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Vector2[] vertices { get; private set; }
    public ushort[] triangles { get; private set; }
    public Vector2[] uv { get; private set; }
    public Bounds bounds { get; private set; }

    /// <summary>pivot is relative to rect (0..1); vertices are in units (pixelsPerUnit pixels) around it.</summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) {
      float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit, l = -pivot.x * w, b = -pivot.y * h;
      float u0 = rect.x / texture.width, v0 = rect.y / texture.height;
      float u1 = (rect.x + rect.width) / texture.width, v1 = (rect.y + rect.height) / texture.height;
      return new Sprite {
        texture = texture, rect = rect,
        vertices = new[] { new Vector2(l, b), new Vector2(l, b + h), new Vector2(l + w, b + h), new Vector2(l + w, b) },
        uv = new[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) },
        triangles = new ushort[] { 0, 1, 2, 2, 3, 0 },
        bounds = new Bounds(new Vector3(l + w / 2, b + h / 2, 0), new Vector3(w, h, 0)),
      };
    }
  }

  /// <summary>An orthographic camera looking along +z.</summary>
  public sealed class Camera : Behaviour {
    public float orthographicSize { get; set; } = 5;
    /// <summary>
    /// This is a fixed value here. Unity derives aspect from the viewport's width over height
    /// unless it is set.
    /// </summary>
    public float aspect { get; set; } = 16f / 9;
    /// <summary>
    /// Ignores the camera's rotation and treats it as orthographic, so x and y are offsets from the
    /// camera scaled by the view size. With size 5 and aspect 16/9, a point 5 units above the
    /// camera maps to y = 1.
    /// </summary>
    public Vector3 WorldToViewportPoint(Vector3 position) {
      var c = transform.position;
      return new Vector3((position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f,
        (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
    }
  }

  public struct Keyframe {
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
  }

  /// <summary>Keys joined by straight lines; constant before the first and after the last.</summary>
  [Serializable]
  public sealed class AnimationCurve {
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    public Keyframe[] keys { get; set; }
    /// <summary>
    /// Unity blends between keys using their tangents, so its results differ from these
    /// straight-line values wherever a curve's tangents are not linear.
    /// </summary>
    public float Evaluate(float time) {
      var k = keys;
      if (k == null || k.Length == 0) return 0;
      if (time <= k[0].time) return k[0].value;
      for (var i = 1; i < k.Length; i++)
        if (time <= k[i].time) return k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / (k[i].time - k[i - 1].time);
      return k[k.Length - 1].value;
    }
  }

  public sealed class ParticleSystem : Component {}

  public sealed class AudioClip : Object {}

  public sealed class AudioSource : Behaviour {
    /// <summary>Every PlayClipAtPoint, in order (there is no sound device).</summary>
    public static readonly List<(AudioClip clip, Vector3 position, float volume)> played = new List<(AudioClip, Vector3, float)>();
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => played.Add((clip, position, volume));
  }

  public sealed class Rigidbody2D : Component {}

  public class Collider2D : Behaviour {
    public bool isTrigger { get; set; }
  }
}

namespace UnityEngine.Rendering {
  public sealed class SortingGroup : Behaviour {
    public int sortingOrder { get; set; }
    public int sortingLayerID { get; set; }
  }
}
