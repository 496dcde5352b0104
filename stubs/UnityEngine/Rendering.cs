// Stand-in for Unity's rendering types (engine not rebuilt): cameras convert screen points orthographically; renderers, materials, textures, meshes and particle systems keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] bool mOrthographic = true;
		[SerializeField] float mOrthographicSize = 5f;
		[SerializeField] float mNearClipPlane = 0.3f;
		[SerializeField] float mFarClipPlane = 1000f;

		// The first enabled camera on an active object.
		public static Camera main
		{
			get
			{
				// The MainCamera tag that Unity requires is not checked, so any enabled camera can
				// be found, in Host.sComponents order.
				foreach (Component c in Host.sComponents) if (c is Camera tCamera && tCamera.enabled && c.gameObject.activeInHierarchy) return tCamera;
				return null;
			}
		}

		public bool orthographic { get { return mOrthographic; } set { mOrthographic = value; } }
		public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
		public float nearClipPlane { get { return mNearClipPlane; } set { mNearClipPlane = value; } }
		public float farClipPlane { get { return mFarClipPlane; } set { mFarClipPlane = value; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// The screen centre is the camera position; a pixel is 2 * orthographicSize / pixelHeight world units; z is the distance along forward.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// The orthographic flag is not read, so perspective cameras convert as orthographic
			// too, unlike Unity.
			float tUnit = 2f * mOrthographicSize / pixelHeight;
			Transform t = transform;
			return t.position + t.right * ((position.x - pixelWidth * 0.5f) * tUnit) + t.up * ((position.y - pixelHeight * 0.5f) * tUnit) + t.forward * position.z;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] bool mEnabled = true;
		[SerializeField] int mSortingOrder;
		[SerializeField] Material mMaterial;
		bool mIsInstance;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

		// As in Unity, reading material gives this renderer its own copy of a shared one.
		public Material material
		{
			get
			{
				if (mMaterial is null) mMaterial = new Material();
				else if (!mIsInstance) mMaterial = new Material(mMaterial) { name = mMaterial.name + " (Instance)" };
				mIsInstance = true;
				return mMaterial;
			}
			set { mMaterial = value; mIsInstance = true; }
		}

		public Material sharedMaterial { get { return mMaterial; } set { mMaterial = value; mIsInstance = false; } }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class Material : Object
	{
		[SerializeField] List<string> mNames = new List<string>();
		[SerializeField] List<Texture> mTextures = new List<Texture>();
		[SerializeField] List<Vector2> mOffsets = new List<Vector2>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mNames = new List<string>(source.mNames);
			mTextures = new List<Texture>(source.mTextures);
			mOffsets = new List<Vector2>(source.mOffsets);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { mTextures[Slot(propertyName)] = texture; }
		public Texture GetTexture(string propertyName) { int i = mNames.IndexOf(propertyName); return i < 0 ? null : mTextures[i]; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { mOffsets[Slot(propertyName)] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { int i = mNames.IndexOf(propertyName); return i < 0 ? Vector2.zero : mOffsets[i]; }

		int Slot(string inName)
		{
			int i = mNames.IndexOf(inName);
			if (i >= 0) return i;
			mNames.Add(inName);
			mTextures.Add(null);
			mOffsets.Add(Vector2.zero);
			return mNames.Count - 1;
		}
	}

	public class Texture : Object
	{
		[SerializeField] int mWidth;
		[SerializeField] int mHeight;

		public int width { get { return mWidth; } set { mWidth = value; } }
		public int height { get { return mHeight; } set { mHeight = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			return true;
		}
	}

	public sealed class Mesh : Object
	{
		[SerializeField] Vector3[] mVertices = new Vector3[0];
		[SerializeField] Vector2[] mUv = new Vector2[0];
		[SerializeField] int[] mTriangles = new int[0];
		[SerializeField] Bounds mBounds;

		// Arrays are copied in and out, as Unity does.
		public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])mUv.Clone(); } set { mUv = (Vector2[])value.Clone(); } }
		/// <summary>
		/// Triangles are stored as given, with no check against the vertex count, and bounds change
		/// only through RecalculateBounds or the bounds setter. Unity rejects out-of-range indices
		/// and recalculates bounds when triangles are assigned.
		/// </summary>
		public int[] triangles { get { return (int[])mTriangles.Clone(); } set { mTriangles = (int[])value.Clone(); } }
		public Bounds bounds { get { return mBounds; } set { mBounds = value; } }

		public void Clear()
		{
			mVertices = new Vector3[0];
			mUv = new Vector2[0];
			mTriangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (mVertices.Length == 0) { mBounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 tMin = mVertices[0], tMax = mVertices[0];
			foreach (Vector3 v in mVertices)
			{
				tMin = new Vector3(Mathf.Min(tMin.x, v.x), Mathf.Min(tMin.y, v.y), Mathf.Min(tMin.z, v.z));
				tMax = new Vector3(Mathf.Max(tMax.x, v.x), Mathf.Max(tMax.y, v.y), Mathf.Max(tMax.z, v.z));
			}
			mBounds = new Bounds((tMin + tMax) * 0.5f, tMax - tMin);
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh mMesh;

		/// <summary>
		/// Returns the assigned mesh itself, or null, and there is no sharedMesh. Unity gives the
		/// filter its own copy instead.
		/// </summary>
		public Mesh mesh { get { return mMesh; } set { mMesh = value; } }
	}

	public class ParticleSystem : Component
	{
		bool mIsPlaying;

		public bool isPlaying { get { return mIsPlaying; } }
		/// <summary>
		/// isPlaying stays true until Stop, even for a system that Unity would end on its own.
		/// </summary>
		public void Play() { mIsPlaying = true; }
		public void Stop() { mIsPlaying = false; }
	}

	// Gizmos and GUI draw nothing in the stand-in.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI
	{
		public static void Box(Rect position, string text) { }
	}
}
