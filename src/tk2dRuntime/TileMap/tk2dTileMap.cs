/*
 * Serializable data holders for a tile map: per-layer sprite ids, chunks pairing sprite ids with a
 * generated game object, render mesh and collider mesh, channels grouping chunks, color chunks,
 * and typed tile info values.
 */
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	[System.Serializable]
	public class LayerSprites {
		public int[] spriteIds;
	}

	// A single chunk
	[System.Serializable]
	public class SpriteChunk
	{
		bool dirty = false;
		public int[] spriteIds = null;
		
		// Used by tilemap
		public GameObject gameObject = null;
		public Mesh mesh = null;
		
		// Collider
		public MeshCollider meshCollider = null;
		public Mesh colliderMesh = null;

		/// <summary>
		/// Write-only, with no getter, so callers can flag the chunk but cannot read the flag
		/// through this property.
		/// </summary>
		public bool Dirty {
			set {
			}
		}

		public void DestroyGameData(tk2dTileMap tileMap) {
		}
		
		public void DestroyColliderData(tk2dTileMap tileMap) {
		}
	}
	
	// geometry section of the tile map
	[System.Serializable]
	public class SpriteChannel
	{
		public SpriteChunk[] chunks = null;
	}
	
	
	[System.Serializable]
	public class ColorChunk
	{
		bool dirty = false;
		
		public bool Dirty {
			set {
			}
		}
	}

	// Tile info
	[System.Serializable]
	public class TileInfo
	{
		/// <summary>
		/// Each field defaults to empty or zero, so an unset tile info still has defined values.
		/// </summary>
		public string stringVal = "";
		public int intVal = 0;
		public float floatVal = 0.0f;
	}
}
