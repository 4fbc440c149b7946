/*
 * Runs game components on the engine loop to check three things. Awake, Start, Update and
 * coroutine waits run in frame order. Loading a scene keeps only DontDestroyOnLoad objects.
 * Resources.Load fills a prefab's asset field from files under an added root.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Internal;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one shared host (its objects, clock and scene are global): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class EngineTests
	{
		[Fact]
		public void ScriptsGetAwakeStartUpdateAndWaitForSeconds()
		{
			EngineLoop.Reset();
			// Reachability is forced before Get creates the checker, because Awake reads it at
			// that moment. The finally block sets it back to null.
			Device.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			try
			{
				RsNetworkTypeChecker checker = RsNetworkTypeChecker.Get;          // AddComponent: Awake reads the network
				Assert.Equal(eNetworkConnection.Wifi, checker.networkType);
				RsTutorialDragCtrl drag = new GameObject("Drag").AddComponent<RsTutorialDragCtrl>();
				drag.MoveTo(new Vector3(1f, 0f, 0f), 1f);

				EngineLoop.RunFrames(1);                                           // Start begins the 0.2 s polling coroutine
				Device.Reachability = NetworkReachability.NotReachable;
				// Start waits 0.2 s before polling again. After 0.1 s the checker has not seen the
				// change yet; after 0.3 s in all it has.
				EngineLoop.RunSeconds(0.1f);
				Assert.Equal(eNetworkConnection.Wifi, checker.networkType);       // still inside WaitForSeconds
				EngineLoop.RunSeconds(0.2f);
				Assert.Equal(eNetworkConnection.Disconnected, checker.networkType);
				Assert.Equal("lost", ZenteDex.GameContext.CDLoading.Get.NetworkConnectionType);
				// The drag runs at 1 unit/s for about 0.3 s after the first frame. The range
				// allows for how the loop steps time.
				Assert.InRange(drag.transform.position.x, 0.25f, 0.4f);           // Update moved it 1 unit/s
			}
			finally
			{
				Device.Reachability = null;
				EngineLoop.Reset();
			}
		}

		[Fact]
		public void LoadingASceneDestroysAllButDontDestroyOnLoadObjects()
		{
			EngineLoop.Reset();
			RsNetworkTypeChecker checker = RsNetworkTypeChecker.Get;              // kept by DontDestroyOnLoad
			RsTutorialDragCtrl drag = new GameObject("Drag").AddComponent<RsTutorialDragCtrl>();
			// The builder supplies the scene's contents when the scene loads by name; here that is
			// one object named "Built".
			SceneBuilders.Register("EngineTestScene", () => new GameObject("Built"));

			SceneManager.LoadScene("EngineTestScene");
			// The load takes effect only when a frame runs.
			EngineLoop.RunFrames(1);

			// A destroyed Unity object compares equal to null through its overloaded ==, so
			// Assert.Null would not see it as gone.
			Assert.True(drag == null);
			Assert.Same(checker, RsNetworkTypeChecker.Get);
			Assert.NotNull(GameObject.Find("Built"));
			Assert.Equal("EngineTestScene", SceneManager.GetActiveScene().name);
			EngineLoop.Reset();
		}

		[Fact]
		public void ResourcesPutsATextAssetIntoAPrefabsField()
		{
			// A fresh temp root per run keeps runs apart. The finally block deletes it together
			// with the copied database file.
			string root = Path.Combine(Path.GetTempPath(), "engine-res-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "GameData"));
			Directory.CreateDirectory(Path.Combine(root, "Prefabs"));
			byte[] data = { 1, 2, 3, 250 };
			File.WriteAllBytes(Path.Combine(root, "GameData", "EngineTestData.bytes"), data);
			File.WriteAllText(Path.Combine(root, "Prefabs", "EngineTestGameDataMgr.prefab"),
				"{\"components\":[{\"type\":\"RsGameDataMgr\",\"fields\":{\"m_DBC_SQL_List\":{\"m_DefaultGameData\":{\"asset\":\"GameData/EngineTestData\"}}}}]}");
			// dbFile is declared outside the try, so cleanup can still remove the file if an
			// assert fails.
			string dbFile = null;
			try
			{
				AssetFiles.AddRoot(root);
				RsGameDataMgr mgr = Resources.Load<RsGameDataMgr>("Prefabs/EngineTestGameDataMgr");

				dbFile = mgr.m_DBC_SQL_List.MakeDBFilePath(mgr.m_DBC_SQL_List.m_DefaultGameData);   // copies the asset's bytes out

				Assert.Equal(data, File.ReadAllBytes(dbFile));
			}
			finally
			{
				Directory.Delete(root, true);
				if (dbFile != null)
					File.Delete(dbFile);
			}
		}
	}
}
