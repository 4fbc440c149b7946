/*
 * Holds inspector-assigned references to a room's floor transform, floor, background and walls,
 * and reports how many walls are assigned.
 */
using UnityEngine;


/// <summary>
/// RoomCtrl
/// </summary>
public class RoomCtrl : MonoBehaviour
{
    public Transform RoomFloorTransform;
    public GameObject floor;
    public GameObject backGround;
    public GameObject[] Walls;

    public int GetWallCount()
    {
        return Walls.Length;
    }
}
