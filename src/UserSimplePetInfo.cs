/*
 * Simple pet record with an equip flag, pet ID and evolution level.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UserSimplePetInfo
{
    public bool isEquip = true;
    public int PetId = 1;
    public int EvolutionLv = 1;
}
