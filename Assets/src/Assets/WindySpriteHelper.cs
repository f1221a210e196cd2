/*
 * Builds a mesh from a sprite's geometry and writes each vertex's normalized position into its
 * vertex colors, with the caller's shift byte in blue. Meshes are cached per (sprite, type, shift)
 * key, so sprites that share a key share one mesh. getModifiedMesh fills the cache on first
 * request and rebuilds on demand, and regenerateAll rebuilds every cached mesh in place.
 * getDefaultMaterial lazily creates one shared material on the "Sprites/Windy" shader;
 * WindySpriteManager pushes the wind parameters onto that same material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets {
  public static class WindySpriteHelper {
    /// <summary>
    /// Keyed by value through WindySpriteData's Equals and GetHashCode. Entries are never removed,
    /// so a mesh lives as long as the static dictionary does.
    /// </summary>
    private static readonly Dictionary<WindySpriteData, Mesh> cache = new Dictionary<WindySpriteData, Mesh>();

    private static Material defaultMaterial;

    /// <summary>
    /// Overwrites the mesh's data in place; callers reusing a mesh Clear it first. The vertex
    /// format comes from the sprite: its 2D vertices and ushort triangle indices are widened to
    /// Vector3 and int.
    /// </summary>
    private static void generateMesh(WindySpriteData spriteData, Mesh mesh) {
      var sprite = spriteData.sprite;
      mesh.vertices = sprite.vertices.Select(v => (Vector3) v).ToArray();
      mesh.triangles = sprite.triangles.Select(t => (int) t).ToArray();
      mesh.uv = sprite.uv;
      var points = mesh.vertices;
      var colors32 = new Color32[points.Length];
      var spriteBounds = sprite.bounds;
      var bottom = spriteBounds.min.y;
      var left = spriteBounds.min.x;
      // Bounds span divided into 255 steps, so an offset divided by h or w maps the bottom-to-top
      // or left-to-right range onto 0..255.
      var h = spriteBounds.size.y / 255f;
      var w = spriteBounds.size.x / 255f;
      // A type other than CIRCULAR or LINEAR leaves every color at zero (0,0,0,0).
      if (spriteData.type == WindySprite.Type.CIRCULAR) {
        var maxMagnitude = 0f;
        for (var i = 0; i < points.Length; i++) {
          maxMagnitude = Mathf.Max(maxMagnitude, points[i].magnitude);
        }
        // After this, dividing a magnitude by maxMagnitude gives 255 for the farthest vertex; one
        // at half that distance gets 127.
        maxMagnitude /= 255f;
        for (var i = 0; i < points.Length; i++) {
          colors32[i].r = (byte) (points[i].magnitude / maxMagnitude);
          // Horizontal position scaled by radial distance: a vertex on the right edge with r 255
          // gives 255*255/256, which truncates to 254. One at the centre with r 0 gives 0.
          colors32[i].g = (byte) ((points[i].x - left) / w * colors32[i].r / 256f);
          colors32[i].b = spriteData.shift;
        }
      }
      else if (spriteData.type == WindySprite.Type.LINEAR) {
        for (var i = 0; i < points.Length; i++) {
          // Example: a vertex halfway up the bounds gives 127.5, which truncates to 127.
          colors32[i].r = (byte) ((points[i].y - bottom) / h);
          colors32[i].g = (byte) ((points[i].x - left) / w);
          colors32[i].b = spriteData.shift;
        }
      }
      mesh.colors32 = colors32;
      // Keeps the generated mesh out of the hierarchy and out of saved scenes and assets.
      mesh.hideFlags = HideFlags.HideAndDontSave;
    }

    public static Material getDefaultMaterial() {
      if (defaultMaterial == null) {
        defaultMaterial = new Material(Shader.Find("Sprites/Windy"));
        defaultMaterial.hideFlags = HideFlags.HideAndDontSave;
      }

      return defaultMaterial;
    }

    /// <summary>
    /// The cache is keyed by value, so a new WindySpriteData with the same sprite, type and shift
    /// returns the existing mesh.
    /// </summary>
    public static Mesh getModifiedMesh(WindySpriteData spriteData, bool force) {
      if (!cache.TryGetValue(spriteData, out var mesh)) {
        mesh = new Mesh();
        generateMesh(spriteData, mesh);
        cache.Add(spriteData, mesh);
      }
      // In the editor outside play mode, every call rebuilds, so edits to the sprite show up. A
      // mesh that was just created on this call is then built a second time.
      if (force || Application.isEditor && !Application.isPlaying) {
        mesh.Clear();
        generateMesh(spriteData, mesh);
      }
      return mesh;
    }

    /// <summary>
    /// Rebuilds each mesh in place, so renderers already holding these Mesh objects pick up the new
    /// data.
    /// </summary>
    public static void regenerateAll() {
      foreach (var kvp in cache) {
        kvp.Value.Clear();
        generateMesh(kvp.Key, kvp.Value);
      }
    }

    public struct WindySpriteData {
      public readonly Sprite sprite;
      public readonly WindySprite.Type type;
      public readonly byte shift;
      public WindySpriteData(Sprite sprite, WindySprite.Type type, byte shift) {
        this.sprite = sprite;
        this.type = type;
        this.shift = shift;
      }

      public bool Equals(WindySpriteData other) {
        // The static object.Equals compares the sprites through UnityEngine.Object's equality, so
        // two copies referring to the same sprite asset match.
        return Equals(sprite, other.sprite) && type == other.type && shift == other.shift;
      }

      public override bool Equals(object obj) {
        if (ReferenceEquals(null, obj)) return false;
        return obj is WindySpriteData && Equals((WindySpriteData) obj);
      }

      public override int GetHashCode() {
        // Multiply-and-xor with 397 mixes the three fields. A null sprite contributes 0, matching
        // Equals, where two null sprites compare equal.
        var hashCode = sprite != null ? sprite.GetHashCode() : 0;
        hashCode = (hashCode * 397) ^ (int) type;
        hashCode = (hashCode * 397) ^ shift.GetHashCode();
        return hashCode;
      }
    }
  }
}
