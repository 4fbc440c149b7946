/*
 * Two engine tests drive the sprite and skeleton plugin code without a scene file. The first
 * builds a one-definition tk2d collection whose definition has sub geometry, attaches an
 * RsTk2dSubGeometrySprite, builds it and checks the mesh, its colours and its material, then
 * rescales it. The second parses a small skeleton JSON through a SpriteCollectionAttachmentLoader,
 * advances an AnimationState twice and checks draw order, bone flip and events, then loads the
 * same JSON again through a SkeletonDataAsset and RsSkeletonDataMgr. Each test resets EngineLoop
 * before it starts and again in its finally block.
 */
using System.Collections.Generic;
using System.IO;
using LansaNex;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit runs tests of one collection one after another, so these never overlap other tests
	/// that use the engine loop.
	/// </summary>
	[Collection("Engine")]
	public class PluginTests
	{
		[Fact]
		public void SubGeometrySpriteBuildsItsMeshFromTheTk2dCollection()
		{
			EngineLoop.Reset();
			try
			{
				// The material is only compared by reference (Assert.Same below), so no shader is
				// needed.
				Material subMaterial = new Material((Shader)null);
				tk2dSpriteCollectionData collection = new GameObject("Collection").AddComponent<tk2dSpriteCollectionData>();
				collection.spriteDefinitions = new[]
				{
					new tk2dSpriteDefinition
					{
						// Three sub vertices make one triangle. The indices 0, 2, 1 are expected
						// back unchanged in mesh.triangles.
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
				// Colour channels of 1 become 255 in Color32, which gives the (255, 0, 0, 255)
				// expected at vertex 2.
				sprite.color = new Color(1f, 0f, 0f, 1f);
				sprite.Build();                                           // first-commit Build: sub geometry only

				Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
				Assert.True(sprite.IsHaveSubGeometry);
				Assert.Equal(new[] { 0, 2, 1 }, mesh.triangles);
				Assert.Equal(new Vector3(1f, 0f, 0f), mesh.vertices[1]);
				Assert.Equal(new Color32(255, 0, 0, 255), mesh.colors32[2]);
				Assert.Same(subMaterial, go.GetComponent<Renderer>().sharedMaterial);

				sprite.scale = new Vector3(2f, 3f, 1f);                   // the stand-in calls the sprite's own UpdateVertices
				// Sub position (0, 0.5, 0) scaled by (2, 3, 1) gives (0, 1.5, 0).
				Assert.Equal(new Vector3(0f, 1.5f, 0f), go.GetComponent<MeshFilter>().sharedMesh.vertices[2]);
			}
			finally
			{
				EngineLoop.Reset();
			}
		}

		/// <summary>
		/// The draw order key at 0.25 s moves "front" one place back, from index 1 to 0. The arm's
		/// flip key turns on at 0.5 s, and the event fires at 0.4 s. The last key time, 0.5 s, is
		/// the animation's duration.
		/// </summary>
		private const string WalkJson = @"{
			""bones"": [ { ""name"": ""root"" }, { ""name"": ""arm"", ""parent"": ""root"", ""x"": 10 } ],
			""slots"": [ { ""name"": ""back"", ""bone"": ""root"", ""attachment"": ""body"" },
			             { ""name"": ""front"", ""bone"": ""arm"", ""attachment"": ""hand"" } ],
			""skins"": { ""default"": { ""back"": { ""body"": { ""width"": 20, ""height"": 10 } },
			                            ""front"": { ""hand"": { ""width"": 4, ""height"": 4 } } } },
			""events"": { ""sfx_step"": { } },
			""animations"": { ""walk"": {
				""bones"": { ""arm"": { ""flipX"": [ { ""time"": 0 }, { ""time"": 0.5, ""x"": true } ] } },
				""drawOrder"": [ { ""time"": 0.25, ""offsets"": [ { ""slot"": ""front"", ""offset"": -1 } ] } ],
				""events"": [ { ""time"": 0.4, ""name"": ""sfx_step"" } ] } }
		}";

		[Fact]
		public void SkeletonAnimationRunsTheFirstCommitTimelines()
		{
			EngineLoop.Reset();
			try
			{
				tk2dSpriteCollectionData collection = new GameObject("Atlas").AddComponent<tk2dSpriteCollectionData>();
				Vector2[] uvs = { new Vector2(0f, 0f), new Vector2(0.5f, 0f), new Vector2(0f, 0.5f), new Vector2(0.5f, 0.5f) };
				// The definition names match the skin's attachment names "body" and "hand", which
				// is how the loader finds them.
				collection.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "body", uvs = uvs }, new tk2dSpriteDefinition { name = "hand", uvs = uvs } };

				SkeletonJson json = new SkeletonJson(new SpriteCollectionAttachmentLoader(collection, null));
				SkeletonData data = json.ReadSkeletonData(new StringReader(WalkJson), SkeletonDataAsset.eDataKind.Normal, string.Empty, string.Empty);
				Skeleton skeleton = new Skeleton(data, null);
				LansaNex.AnimationState state = new LansaNex.AnimationState(new AnimationStateData(data));
				List<string> heard = new List<string>();
				state.Event += (s, track, e) => heard.Add(e.EventType + e.PrefabName);
				state.Complete += (s, track, loops) => heard.Add("complete");
				// With loop false, the track completes once it passes 0.5 s.
				state.SetAnimation(0, "walk", false);

				// At 0.3 s the draw order key (0.25) has applied, but neither the flip key (0.5)
				// nor the event (0.4) has been reached, so nothing is heard yet.
				state.Update(0.3f);
				state.Apply(skeleton);                                    // DrawOrderTimeline (first commit) moves "front" back
				Assert.Equal("front", skeleton.DrawOrder[0].Data.name);
				Assert.False(skeleton.FindBone("arm").flipX);
				Assert.Empty(heard);

				// At 0.6 s both keys have been passed: the event is heard first, then the
				// completion.
				state.Update(0.3f);
				state.Apply(skeleton);                                    // FlipXTimeline (first commit) flips the arm at 0.5 s
				Assert.True(skeleton.FindBone("arm").flipX);
				Assert.Equal(new[] { "sfx_step", "complete" }, heard);
				Assert.Equal(0.5f, data.FindAnimation("walk").Duration);
				Assert.Equal("hand", ((RegionAttachment)skeleton.FindSlot("front").attachment).SpriteName);

				SkeletonDataAsset asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
				asset.name = "walk";
				asset.spriteCollection = collection;
				asset.skeletonJSON = new TextAsset(WalkJson);
				// The asset path reads the same JSON, so it must report the same 0.5 s duration.
				Assert.Equal(0.5f, RsSkeletonDataMgr.MakeLoadInfo(asset).GetSkeletonData().FindAnimation("walk").Duration);   // read from the asset's JSON
			}
			finally
			{
				// Clears what RsSkeletonDataMgr holds after MakeLoadInfo, so later tests do not
				// start with this skeleton data.
				RsSkeletonDataMgr.ClearAll();
				EngineLoop.Reset();
			}
		}
	}
}
