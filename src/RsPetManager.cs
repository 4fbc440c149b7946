/*
 * Spawns pooled pet objects, attaches each one's RsPetAICtrl to an owner, and tracks the
 * controllers by player ID in StarPetDic. The scene setup coroutines first despawn every pet, then
 * spawn the local player's equipped pet, and in a friend's home also the friend's pet. Spawn
 * places the pet on a walkable tile and calls Init. For the player's own pet, it also records the
 * controller in the static MyPetAICtrl. distanceFromOwner is the follow threshold that every
 * controller reads.
 */
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using UnityEngine;

public class RsPetManager : MonoBehaviour
{
    private static RsPetManager instance;
    [HideInInspector]
    public static RsPetAICtrl MyPetAICtrl = null;
    /// <summary>
    /// World-unit distance beyond which PlayPetAI makes a pet follow its owner.
    /// </summary>
    public float distanceFromOwner = 3f;

    private static bool m_Instancing = false;
    /// <summary>
    /// Creates a persistent GameObject on the first call. Because m_Instancing stays true, a
    /// destroyed instance is never recreated, and Get then returns null.
    /// </summary>
    public static RsPetManager Get
    {
        get
        {
            if ((null == instance) && (m_Instancing == false))
            {
                GameObject obj = new GameObject();
                obj.name = "PetManager";

                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<RsPetManager>();
                m_Instancing = true;
            }

            return instance;
        }
    }

    private void Awake()
    {
        // Whichever RsPetManager wakes last becomes the instance.
        instance = this;
    }

    private void OnDestroy()
    {
        // Only the current instance clears the shared state, so a stray duplicate being destroyed
        // leaves it alone.
        if (instance == this)
        {
            instance = null;
            MyPetAICtrl = null;
            StopAllCoroutines();
        }
    }

    [HideInInspector]
    public Dictionary<string, RsPetAICtrl> StarPetDic = new Dictionary<string, RsPetAICtrl>();

    public IEnumerator initMyHome()
    {
        DespawnAll();
        SpawnMyPet();
        yield return null;
    }

    public IEnumerator initFriendHome()
    {
        DespawnAll();
        SpawnMyPet();
        SpawnFriendPet();
        yield return null;
    }

    public IEnumerator initSquare()
    {
        DespawnAll();
        SpawnMyPet();
        yield return null;
    }

    /// <summary>
    /// Returns when no pet is equipped. Otherwise it spawns the pet beside the player's room
    /// character, marked as the player's own pet and with the stored angry flag. A finished
    /// exploration adds its balloon.
    /// </summary>
    public void SpawnMyPet()
    {
        ZenteDex.GameContext.CDPet equipPetInfo = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
        if (equipPetInfo == null || !equipPetInfo.IsEquip)
        {
            return;
        }
        int petId = 100001;
        int evloutionLevel = 1;
        if (equipPetInfo != null)
        {
            petId = equipPetInfo.PetId;
            evloutionLevel = equipPetInfo.PetEvolutionStep;
        }

        string uid = RsGlobalUserMgr.Get.MyData.Profile.UserID;
        TileCoord baseCoord = RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord;
        Spawn(uid, petId, evloutionLevel, RsObjectHandler.UniqueRoomCharHandler, baseCoord, true, equipPetInfo.IsAngry, false);

        if (equipPetInfo.isCompleteExplore)
        {
            ShowExploreBallon(equipPetInfo.PetUid);
        }
    }

    public void DespawnMyPet()
    {
        Despawn(RsGlobalUserMgr.Get.MyData.Profile.UserID, true);
    }

    /// <summary>
    /// A petId of 0 means the friend has none equipped. The pet follows the friend's handler but is
    /// placed near the local room character's tile.
    /// </summary>
    public void SpawnFriendPet()
    {
        int petId = RsGlobalUserMgr.Get.FriendData.Profile.EquippedPetId;
        int evloutionLevel = RsGlobalUserMgr.Get.FriendData.Profile.EquippedPetEvolutionStep;
        if (petId == 0)
        {
            return;
        }
        string uid = RsGlobalUserMgr.Get.FriendData.Profile.UserID;
        TileCoord baseCoord = RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord;
        Spawn(uid, petId, evloutionLevel, RsObjectHandler.UniqueRoomFriendHandler, baseCoord);
    }

    /// <summary>
    /// If no walkable tile is found near baseCoord, nothing is spawned. The pooled object must
    /// carry an RsPetAICtrl. startFollow starts following right away instead of waiting for the
    /// owner's next move.
    /// </summary>
    public void Spawn(string playerId, int PetId, int EvolutionLv, RsObjectHandler OwenrHandler, TileCoord baseCoord, bool isMyPet = false, bool isAngry = false, bool startFollow = false)
    {
        try
        {
            TileCoord findedCoord;
            if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, baseCoord, baseCoord, 2, 4, out findedCoord))
            {
                RsObjectHandler spawnHandler = ObjectPoolManager.instance.SpawnPetHandler(this.transform, RsFieldTileMgr.Get.GetWorldPosByTileCoord(findedCoord));

                if (spawnHandler != null)
                {
                    spawnHandler.SetDisplayType(RsObjectHandler.eDisplay.Pet);
                    spawnHandler.DisplayPetID = PetId;
                    spawnHandler.DisplayPetEvolutionLv = EvolutionLv;
                    spawnHandler.SpawnObject();

                    if (spawnHandler.CharObj != null)
                    {
                        spawnHandler.CharObj.MyCoord = findedCoord;
                        spawnHandler.CharObj.SetPositionByTileCoord(findedCoord);
                    }

                    spawnHandler.name = string.Format("Pet_{0}", PetId);
                    RsUtil.SetLayerRecursively(spawnHandler.gameObject, RsGameLayer.Character);

                    RsPetAICtrl ctrl = spawnHandler.gameObject.GetComponent<RsPetAICtrl>();
                    ctrl.Init(OwenrHandler, spawnHandler, isMyPet, isAngry);

                    if (isMyPet == true)
                    {
                        if (spawnHandler.CharObj != null)
                        {
                            // Only the player's own pet is made clickable.
                            spawnHandler.CharObj.OnClickPlayer = spawnHandler.ObjectClick;
                        }
                        MyPetAICtrl = ctrl;
                    }

                    AddPetDic(playerId, ctrl);

                    if (startFollow) { ctrl.OnOwnerMoveStart(OwenrHandler); }
                }
            }
        }
        catch (System.Exception e) { Debugger.LogError(e); }
    }

    /// <summary>
    /// The entry is removed at once in both modes. A delayed despawn finishes 1.5 s later on this
    /// manager.
    /// </summary>
    public void Despawn(string playerId, bool immediate = false)
    {
        RsPetAICtrl ctrl;
        if (StarPetDic.TryGetValue(playerId, out ctrl))
        {
            if (immediate)
                ctrl.DespawnImmediate();
            else
                ctrl.DespawnUnit();

            StarPetDic.Remove(playerId);
        }
    }

    public void DespawnAll(bool isDespawnMyPet = false)
    {
        List<string> keys = new List<string>(StarPetDic.Keys);
        // The keys are copied first because Despawn removes entries during the loop. This always
        // despawns immediately and every pet, whatever the argument says.
        for (int i = 0; i < keys.Count; i++)
            Despawn(keys[i], true);

        MyPetAICtrl = null;

        if (RsUIPanelFieldBalloon.Get != null)
            RsUIPanelFieldBalloon.Get.RemoveBalloon(ZenteDex.GameData.Ref_BalloonIconType.PETBUFFGETITEM);
    }

    public void SetActiveAll(bool flag)
    {
    }

    /// <summary>
    /// An existing entry is dropped without despawning its controller.
    /// </summary>
    public void AddPetDic(string playerId, RsPetAICtrl petData)
    {
        if (StarPetDic.ContainsKey(playerId))
        {
            StarPetDic.Remove(playerId);
        }

        if (!StarPetDic.ContainsKey(playerId))
        {
            StarPetDic.Add(playerId, petData);
        }
    }

    /// <summary>
    /// Always removes the current pet balloon. A new one is added only on the Valrinor network
    /// kind, in MyHome, and when petUid matches the equipped pet. It is anchored to MyPetAICtrl.
    /// </summary>
    public void ShowExploreBallon(long petUid)
    {
        if (RsUIPanelFieldBalloon.Get != null)
            RsUIPanelFieldBalloon.Get.RemoveBalloon(ZenteDex.GameData.Ref_BalloonIconType.PETBUFFGETITEM);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor && ObjectManager.instance.CurFieldType == FieldType.MyHome)
        {
            ZenteDex.GameContext.CDPet equipPetInfo = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
            if (equipPetInfo != null && equipPetInfo.PetUid == petUid)
            {
                if (RsUIPanelFieldBalloon.Get != null)
                    RsUIPanelFieldBalloon.Get.AddPetBalloon(ZenteDex.GameData.Ref_BalloonIconType.PETBUFFGETITEM, MyPetAICtrl, petUid, true);
            }
        }
    }

    /// <summary>
    /// Waits a frame, then puts each tracked pet back beside its owner.
    /// </summary>
    public IEnumerator InitPosition_Pet()
    {
        yield return new WaitForEndOfFrame();

        IDictionaryEnumerator e = StarPetDic.GetEnumerator();
        while (e.MoveNext()) { RsPetAICtrl mAI = e.Value as RsPetAICtrl; mAI.InitPostion(); }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Returns null when the player has no tracked pet.
    /// </summary>
    public RsPetAICtrl GetPetAICtrl(string playerId)
    {
        RsPetAICtrl ctrl = null;
        StarPetDic.TryGetValue(playerId, out ctrl);
        return ctrl;
    }
}
