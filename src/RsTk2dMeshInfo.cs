/*
 * Builds a standalone dynamic Mesh from a tk2d sprite definition and keeps copies of its vertex,
 * color, normal and tangent arrays. A static counter tracks live instances: the constructor raises
 * it and the finalizer lowers it. CreateMeshInfo constructs and fills an instance in one call, and
 * DestroyMesh releases the mesh and drops the kept arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class RsTk2dMeshInfo
{
	public static int	ReCreateCount = 0;
	public static int	CreateMeshInfoCount = 0;

	public Mesh			mesh					= null;

	public Vector3[]	meshVertices			= null;
	public Vector3[]	meshNormals				= null;
	public Vector4[]	meshTangents			= null;
	public Color32[]	meshColors				= null;
	public Vector2[]	meshUvs					= null;
	public int[]		meshIndices				= null;

	public RsTk2dMeshInfo()
	{
		++CreateMeshInfoCount;
	}

	public static RsTk2dMeshInfo CreateMeshInfo(tk2dSpriteDefinition sprite)
	{
		var meshInfo = new RsTk2dMeshInfo();
		meshInfo.InitMesh(sprite);

		return meshInfo;
	}

	~RsTk2dMeshInfo()
	{
		// Runs on garbage collection, so the count stays high until instances are actually
		// collected.
		--CreateMeshInfoCount;
	}

	public void InitMesh(tk2dSpriteDefinition sprite)
	{
		////////////////////////////////////////////////
		// from tk2dCreateSpriteObject.cs
		////////////////////////////////////////////////
		int numVertices = sprite.positions.Length;

		meshVertices = new Vector3[sprite.positions.Length];
		meshColors = new Color32[sprite.positions.Length];
		
		// Positions are copied per component, and every vertex starts opaque white.
		for (int i = 0; i < numVertices; ++i)
		{
			meshVertices[i].x = sprite.positions[i].x;
			meshVertices[i].y = sprite.positions[i].y;
			meshVertices[i].z = sprite.positions[i].z;
			meshColors[i] = new Color32(255, 255, 255, 255);
		}

		{
			// Normals are copied only when there are none yet or the count changed; null
			// sprite normals give an empty array.
			if (sprite.normals != null && (meshNormals == null || meshNormals.Length != sprite.normals.Length))
			{
				meshNormals = new Vector3[sprite.normals.Length];
			
				for (int i = 0; i < sprite.normals.Length; ++i)
					meshNormals[i] = sprite.normals[i];
			}
			else if (sprite.normals == null)
			{
				meshNormals = new Vector3[0];
			}
		
			if (sprite.tangents != null && (meshTangents == null || meshTangents.Length != sprite.tangents.Length))
			{
				meshTangents = new Vector4[sprite.tangents.Length];
				
				for (int i = 0; i < sprite.tangents.Length; ++i)
					meshTangents[i] = sprite.tangents[i];
			}
			else if (sprite.tangents == null)
			{
				meshTangents = new Vector4[0];
			}
		}
		
		tk2dSprite.MeshCreateCount++;
		mesh = new Mesh();
		mesh.MarkDynamic();
		// DontSave keeps this runtime mesh out of saved scenes.
		mesh.hideFlags = HideFlags.DontSave;
		mesh.Clear();
		
		mesh.vertices = meshVertices;
		mesh.normals = meshNormals;
		mesh.tangents = meshTangents;
		mesh.colors32 = meshColors;
		// UVs and indices are taken straight from the sprite, so the kept UV and index arrays are
		// cleared.
		mesh.uv = sprite.uvs;
		mesh.triangles = sprite.indices;
		meshUvs = null;
		meshIndices = null;

		// last 2 lines : from tk2dSprite.cs
		mesh.bounds = new Bounds
		(									
			new Vector3(sprite.boundsData[0].x, sprite.boundsData[0].y, sprite.boundsData[0].z),
			new Vector3(sprite.boundsData[1].x, sprite.boundsData[1].y, sprite.boundsData[1].z)
		);
	}

	public void DestroyMesh()
	{
		// The arrays are released only when a mesh exists.
		if (mesh != null)
		{
			RsUtil.DestroyMesh(ref mesh);
			meshVertices	= null;
			meshNormals		= null;
			meshTangents	= null;
			meshColors		= null;
		}
	}
}
