/*
 * Start object for the world map scene; it only inherits the base Awake registration and counting.
 */
using UnityEngine;

public class RsStartWorldMap : RsStartBase
{
}
