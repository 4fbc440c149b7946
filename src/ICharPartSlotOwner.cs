using UnityEngine;
using ZenteDex.GameData;

//캐릭터 부위 슬롯을 소유한 객체 인터페이스
public interface ICharPartSlotOwner {
    /// <summary>
    /// Selection is checked by part ID, and current data is looked up by part type.
    /// </summary>
    bool IsSelectedSlot(int PartsID);
    DBC_CharPartData GetCurrentPartData(Type_CharPartType partType);
}
