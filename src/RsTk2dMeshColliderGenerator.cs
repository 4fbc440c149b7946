/*
 * Builds a convex trigger MeshCollider from the stored collider vertices and forward indices on
 * Awake, also in edit mode. It adds a MeshCollider and a gravity-free Rigidbody when they are
 * missing. CreateCollider can be called again to rebuild.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsTk2dMeshColliderGenerator : MonoBehaviour
{
	public RsTk2dSpriteColliderIsland[]		IsLands							= null;
	public Vector3[]						colliderVertices				= null;
	public int[]							colliderIndicesFwd				= null;
	public int[]							colliderIndicesBack				= null;
	public tk2dSpriteCollectionDefinition.PolygonColliderCap polyColliderCap
		= tk2dSpriteCollectionDefinition.PolygonColliderCap.FrontAndBack;
	public float							ColliderDepth					= 0.1f;
	public bool								colliderConvex					= false;
	public bool								colliderSmoothSphereCollisions	= false;
	public Mesh								meshColliderMesh				= null;
	public Vector3[]						meshColliderPositions			= null;

	// Edge collider
	public tk2dCollider2DData[] polygonCollider2D = new tk2dCollider2DData[0];
	public tk2dCollider2DData[] edgeCollider2D = new tk2dCollider2DData[0];

	public void Awake()
	{
		CreateCollider();
	}

	public void CreateCollider()
	{
		// Mesh
		MeshCollider meshCollider	= gameObject.GetComponent<MeshCollider>();
		if (meshCollider == null)
			meshCollider			= gameObject.AddComponent<MeshCollider>();

		Rigidbody meshColliderBody	= gameObject.GetComponent<Rigidbody>();
		if (meshColliderBody == null)
			meshColliderBody		= gameObject.AddComponent<Rigidbody>();

		meshColliderBody.useGravity	= false;

		// The mesh is kept across calls and cleared before refilling, so a rebuild replaces the
		// old geometry instead of allocating a new mesh.
		if (meshColliderMesh == null)
			meshColliderMesh		= new Mesh();

		meshColliderMesh.Clear();
		meshColliderMesh.vertices	= colliderVertices;
		// Only the forward index list becomes triangles.
		meshColliderMesh.triangles	= colliderIndicesFwd;

		// The shared mesh is assigned after its vertices and triangles are filled, so the collider
		// takes the finished shape.
		meshCollider.sharedMesh		= meshColliderMesh;
		meshCollider.convex			= true;
		meshCollider.isTrigger		= true;
		meshColliderBody.centerOfMass = Vector3.zero;
	}
}
