/*
 * tk2d sprite variant that renders the definition's sub geometry (sub positions, UVs, indices and
 * sub-geometry material) in place of the regular sprite mesh. Build creates the mesh and its
 * arrays. The overridden geometry, color and vertex updates refill them from the current
 * definition, scale and color. The geometry and vertex updates stop when the definition has no sub
 * geometry, and all three stop when the mesh or its arrays are not built. Collider creation is
 * replaced with nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsTk2dSubGeometrySprite : tk2dSprite 
{
	public bool IsHaveSubGeometry
	{
		get
		{
			// Returns false when there is no collection instance or the sprite id is past the last
			// definition.
			if (collectionInst == null)
				return false;

			if (spriteId < collectionInst.spriteDefinitions.Length)
				return collectionInst.spriteDefinitions[spriteId].IsHaveSubGeometry;

			return false;
			
		}
	}

	public override void Build()
	{
		var def = collectionInst.spriteDefinitions[spriteId];
		// Without sub geometry, Build leaves everything untouched and does not fall back to the
		// base build.
		if (!def.IsHaveSubGeometry)
			return;
		
		// build mesh
		meshVertices 	= new Vector3[def.subPositions.Length];
		meshColors 		= new Color32[def.subPositions.Length];

		SetSubPositions(meshVertices);
		SetSubColors(meshColors);

		if (mesh == null)
		{
			mesh = new Mesh();
			mesh.MarkDynamic();
			mesh.hideFlags = HideFlags.DontSave;
			// The mesh is attached to the MeshFilter only when it is created.
			GetComponent<MeshFilter>().mesh = mesh;
		}
		
		mesh.Clear();
		
		mesh.vertices = meshVertices;
		// Normals and tangents are cleared because the sub geometry provides none.
		mesh.normals = null;
		mesh.tangents = null;
		mesh.colors32 = meshColors;
		mesh.uv = def.subUvs;
		mesh.triangles = def.subIndices;

		mesh.bounds 	= tk2dSprite.AdjustedMeshBounds(GetBounds(), renderLayer);
		
		UpdateMaterial();
		CreateCollider();
	}

	/// <summary>
	/// Routing the base update hooks here keeps tk2d from writing the regular sprite geometry over
	/// the sub mesh.
	/// </summary>
	protected override void UpdateGeometry() 					{ UpdateGeometryImplSubGeometry();	}
	protected override void UpdateColors() 						{ UpdateColorsImplSubGeometry();	}
	protected override void UpdateVertices() 					{ UpdateVerticesImplSubGeometry();	}

	protected void UpdateColorsImplSubGeometry() 
	{
		if (mesh == null || meshColors == null || meshColors.Length == 0) 
			return;

		SetSubColors(meshColors);
		mesh.colors32 = meshColors;
	}

	protected void UpdateVerticesImplSubGeometry() 
	{
		// The definition is read before the mesh check, so collectionInst must already be set.
		var def = collectionInst.spriteDefinitions[spriteId];

		if (mesh == null || meshVertices == null || meshVertices.Length == 0)
			return;

		if (!def.IsHaveSubGeometry)
			return;

		SetSubPositions(meshVertices);
		
		mesh.vertices = meshVertices;
		mesh.normals = null;
		mesh.tangents = null;
		mesh.uv = def.subUvs;
		mesh.bounds = tk2dSprite.AdjustedMeshBounds(GetBounds(), renderLayer);
	}

	protected void UpdateGeometryImplSubGeometry() 
	{
		if (mesh == null)
			return;

		var def = collectionInst.spriteDefinitions[spriteId];

		if (!def.IsHaveSubGeometry)
			return;

		// rebuild vertex, color info if vertex count changed
		if (meshVertices == null || meshVertices.Length != def.subPositions.Length) 
		{
			meshVertices 	= new Vector3[def.subPositions.Length];
			meshColors 		= new Color32[def.subPositions.Length];
		}
		
		SetSubPositions(meshVertices);
		SetSubColors(meshColors);

		mesh.Clear();
		
		mesh.vertices	= meshVertices;
		mesh.normals 	= null;
		mesh.tangents 	= null;
		mesh.colors32 	= meshColors;
		mesh.uv 		= def.subUvs;
		mesh.bounds 	= tk2dSprite.AdjustedMeshBounds(GetBounds(), renderLayer);

		// Triangles are set after the vertices, because they must index vertices that already
		// exist on the cleared mesh.
		mesh.triangles	= def.subIndices;
	}

	protected int GetNumSubVertices() 
	{
		// InitInstance runs first so collectionInst is ready before the definition is read.
		InitInstance();
		if (collectionInst.spriteDefinitions[spriteId].subPositions != null)
			return collectionInst.spriteDefinitions[spriteId].subPositions.Length;

		return 0;
	}
	
	protected int GetNumSubIndices() 
	{
		InitInstance();
		if (collectionInst.spriteDefinitions[spriteId].subIndices != null)
			return collectionInst.spriteDefinitions[spriteId].subIndices.Length;

		return 0;
	}

	protected void SetSubPositions(Vector3[] positions) 
	{
		tk2dSpriteDefinition def = collectionInst.spriteDefinitions[spriteId];
		if (def.subPositions == null)
			return;

		// The target array must hold at least as many entries as there are sub positions.
		int n = GetNumSubVertices();
		for (int i = 0; i < n; ++i) 
		{
			// Example: sub position (1,2,0) with scale (2,2,1) gives vertex (2,4,0).
			positions[i].x = def.subPositions[i].x * _scale.x;
			positions[i].y = def.subPositions[i].y * _scale.y;
			positions[i].z = def.subPositions[i].z * _scale.z;
		}
	}

	protected void SetSubColors(Color32[] dest) 
	{
		Color col = _color;
		// Example: color (1,0.5,0,0.5) becomes (0.5,0.25,0,0.5) when the collection uses
		// premultiplied alpha.
		if (collectionInst.premultipliedAlpha) 
		{
			col.r *= col.a;
			col.g *= col.a;
			col.b *= col.a;
		}

		Color32 c32 = col;

		int start	= 0;
		int end		= GetNumSubVertices();

		for (int i = start; i < end; i++) 
		{
			dest[i] = c32;
		}
	}

	protected override void UpdateMaterial() 
	{
		var r = GetComponent<Renderer>();

		// The material is assigned only when it differs from the current one.
		if (r.sharedMaterial != collectionInst.spriteDefinitions[spriteId].subGeometryMaterial)
			r.sharedMaterial = collectionInst.spriteDefinitions[spriteId].subGeometryMaterial;
	}

	protected override void CreateCollider() {}
}
