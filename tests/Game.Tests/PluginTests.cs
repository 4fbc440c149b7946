using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class PluginTests
	{
		[Fact]
		public void SubGeometrySpriteBuildsItsMeshFromTheTk2dCollection()
		{
			EngineLoop.Reset();
			try
			{
				Material subMaterial = new Material((Shader)null);
				tk2dSpriteCollectionData collection = new GameObject("Collection").AddComponent<tk2dSpriteCollectionData>();
				collection.spriteDefinitions = new[]
				{
					new tk2dSpriteDefinition
					{
						name = "tile",
						subPositions = new[] { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0.5f, 0f) },
						subUvs = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f) },
						subIndices = new[] { 0, 2, 1 },
						subGeometryMaterial = subMaterial,
					},
				};

				GameObject go = new GameObject("Tile", typeof(MeshFilter), typeof(MeshRenderer));
				RsTk2dSubGeometrySprite sprite = go.AddComponent<RsTk2dSubGeometrySprite>();
				sprite.Collection = collection;
				sprite.color = new Color(1f, 0f, 0f, 1f);
				sprite.Build();                                           // first-commit Build: sub geometry only

				Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
				Assert.True(sprite.IsHaveSubGeometry);
				Assert.Equal(new[] { 0, 2, 1 }, mesh.triangles);
				Assert.Equal(new Vector3(1f, 0f, 0f), mesh.vertices[1]);
				Assert.Equal(new Color32(255, 0, 0, 255), mesh.colors32[2]);
				Assert.Same(subMaterial, go.GetComponent<Renderer>().sharedMaterial);

				sprite.scale = new Vector3(2f, 3f, 1f);                   // the stand-in calls the sprite's own UpdateVertices
				Assert.Equal(new Vector3(0f, 1.5f, 0f), go.GetComponent<MeshFilter>().sharedMesh.vertices[2]);
			}
			finally
			{
				EngineLoop.Reset();
			}
		}
	}
}
