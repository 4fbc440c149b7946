/*
 * Declares RoomPresetManager, a MonoBehaviour, and a plain PresetData class, both without members.
 */
using UnityEngine;

public class RoomPresetManager : MonoBehaviour
{

}
public class PresetData
{

}
