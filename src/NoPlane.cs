/*
 * Builds a flat grid mesh of mColums by mRows vertices, mSize apart, at z 0, and assigns it to the
 * object's MeshFilter. InitMesh runs in Awake or in Start, depending on mIsBuildOnAwake. It fills
 * the vertex, UV and triangle arrays and hands them to UpdateMesh; after that, the setters and UV
 * methods replace parts of that mesh.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Mesh/NoPlane")]
public partial class NoPlane : MonoBehaviour
{
    public enum TriangleDir
    { 
        kLeftRight = 0,
        kRightLeft 
    }

    public bool mIsBuildOnAwake;
    public int mColums;
    public int mRows;
    public float mSize;
    public TriangleDir mDir;

    private bool mIsBuilt;
    private MeshFilter mMeshFilter;
    private Mesh mMesh;

    void Awake()
    {
        if(mIsBuildOnAwake)
            InitMesh();
    }

    void Start()
    {
        if(!mIsBuildOnAwake)
            InitMesh();
    }

    private void InitMesh()
    {
        // With mColums 4 and mRows 3 there are 3 times 2 cells with two triangles each: 12
        // triangles and 36 indices. A single column or row gives none.
        int trianglesCount = (mColums - 1) * (mRows - 1) * 2;

        int[] tris = new int[trianglesCount * 3];
        Vector3[] verts = new Vector3[mColums * mRows];
        Vector2[] uvs = new Vector2[mColums * mRows];

        for (int y = 0; y < mRows; y++)
        {
            for (int x = 0; x < mColums; x++)
            {
                // The index is row * mColums + column; the row goes on X and the column on Y, and
                // the UVs repeat the positions.
                verts[y * mColums + x] = new Vector3(y * mSize, x * mSize, 0);
                uvs[y * mColums + x] = new Vector2(y * mSize, x * mSize);
            }
        }

        for (int y = 0; y < mRows - 1; y++)
        {
            for (int x = 0; x < mColums - 1; x++)
            {  
                if(mDir == TriangleDir.kLeftRight)
                {
                    // Each cell's six slots start at (y * (mColums - 1) + x) * 6; kLeftRight cuts
                    // the cell along the diagonal from (x, y) to (x + 1, y + 1).
                    tris[y * 6 * (mColums - 1) + x * 6] = y * mColums + x;
                    tris[y * 6 * (mColums - 1) + x * 6 + 1] = (y + 1) * mColums + (x + 1);
                    tris[y * 6 * (mColums - 1) + x * 6 + 2] = y * mColums + (x + 1);
                    tris[y * 6 * (mColums - 1) + x * 6 + 3] = y * mColums + x;
                    tris[y * 6 * (mColums - 1) + x * 6 + 4] = (y + 1) * mColums + x;
                    tris[y * 6 * (mColums - 1) + x * 6 + 5] = (y + 1) * mColums + (x + 1);
                }
                else
                {
                    // kRightLeft cuts along the other diagonal, from (x, y + 1) to (x + 1, y).
                    tris[y * 6 * (mColums - 1) + x * 6] = (y + 1) * mColums + x;
                    tris[y * 6 * (mColums - 1) + x * 6 + 1] = y * mColums + (x + 1);
                    tris[y * 6 * (mColums - 1) + x * 6 + 2] = y * mColums + x;
                    tris[y * 6 * (mColums - 1) + x * 6 + 3] = (y + 1) * mColums + x;
                    tris[y * 6 * (mColums - 1) + x * 6 + 4] = (y + 1) * mColums + (x + 1);
                    tris[y * 6 * (mColums - 1) + x * 6 + 5] = y * mColums + (x + 1);
                }
            }
        }

        // A MeshFilter must already be on the object for the assignment below.
        mMeshFilter = GetComponent<MeshFilter>();
        mMesh = new Mesh();
        mMesh.RecalculateBounds();
        mMesh.name = gameObject.name;
        mMeshFilter.mesh = mMesh;

        UpdateMesh(tris, verts, uvs);
    }

    public void UpdateMesh(int[] tris, Vector3[] verts, Vector2[] uvs)
    {
        // Vertices go in before triangles, because Unity rejects triangle indices beyond the
        // current vertex count.
        mMesh.vertices = verts;
        mMesh.uv = uvs;
        mMesh.triangles = tris;
        mMesh.RecalculateBounds();
        mIsBuilt = true;
    }

    public Vector2[] uvs
    {
        set 
        { 
            mMesh.uv = value;
            mIsBuilt = true;
        }
    }

    /// <summary>
    /// UV is (row, column): with mColums 4 and mRows 3 it spans 0 to 2 in U and 0 to 3 in V,
    /// whatever mSize is.
    /// </summary>
    public void SetUVScaleOneToOne()
    {
        Vector2[] uvs = new Vector2[mColums * mRows];

        for (int y = 0; y < mRows; y++)
        {
            for (int x = 0; x < mColums; x++)
            {
                uvs[y * mColums + x] = new Vector2(y, x);
            }
        }

        mMesh.uv = uvs;
    }

    public void SetUVScale(float inXScale, float inYScale)
    {
        Vector2[] uvs = new Vector2[mColums * mRows];

        for (int y = 0; y < mRows; y++)
        {
            for (int x = 0; x < mColums; x++)
            {
                uvs[y * mColums + x] = new Vector2(y * inXScale, x * inYScale);
            }
        }

        mMesh.uv = uvs;
    }

    public Vector3[] verts
    {
        set 
        {
            mMesh.vertices = value;
            mIsBuilt = true;
        }
    }
}
