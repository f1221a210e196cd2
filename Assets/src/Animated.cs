using UnityEngine;
using System.Collections.Generic;

public class Animated : MonoBehaviour
{
	/// <summary>
	/// The last frame each material copy was animated in, so only the first instance using a copy
	/// to update in a frame advances its own clock and writes that copy's offset.
	/// </summary>
	static readonly Dictionary<Material, int> lastTick = new Dictionary<Material, int>();

	/// <summary>
	/// Keyed by the instance id of the original shared material, so all renderers using one source
	/// material share one copy and animate in step.
	/// </summary>
	private static readonly Dictionary<int, Material> dict
		= new Dictionary<int, Material>();

	private Renderer renderer;
	private float uTime = 0;

	const int uvAnimationTileX = 4;
	const int uvAnimationTileY = 4;
	const float framesPerSecond = 30;

	// We will call this only once and then cache it
	void Start()
	{
		renderer = GetComponent<Renderer>();

		var instanceId = renderer.sharedMaterial.GetInstanceID();

		// The copy keeps the animation offset off the source material asset, which other objects
		// may use unanimated.
		if (!dict.ContainsKey(instanceId)) {
			var newMat = new Material(renderer.sharedMaterial);
			newMat.name += " (Copy)";
			dict.Add(instanceId, newMat);
		}

		renderer.sharedMaterial = dict[instanceId];
	}

	void Update()
	{
		if (lastTick.TryGetValue(renderer.sharedMaterial, out var tick) && tick == Time.frameCount) return; else lastTick[renderer.sharedMaterial] = Time.frameCount;

		uTime += Time.deltaTime;

		// Frame number from elapsed time: at 30 fps, 0.5 s gives frame 15; the modulo wraps it
		// into the 16 tiles of the 4x4 sheet.
		int index = Mathf.RoundToInt(uTime * framesPerSecond);
		index = index % (uvAnimationTileX * uvAnimationTileY);

		// size of every tile
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

		// split into horizontal and vertical index
		var uIndex = index % uvAnimationTileX;
		// Row index: frame 6 lands at column 2, row 1.
		var vIndex = index / uvAnimationTileX;

		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2(uIndex * size.x, (1.0f - size.y) - vIndex * size.y);

		// Writing to sharedMaterial moves every renderer that shares this copy.
		renderer.sharedMaterial.mainTextureOffset = offset;
		renderer.sharedMaterial.mainTextureScale = size;
	}

}
