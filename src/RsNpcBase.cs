/*
 * Base MonoBehaviour for NPCs, with default spawn, talk, move and patrol hooks.
 */
using UnityEngine;

public class RsNpcBase : MonoBehaviour {

    public virtual bool OnSpawn() { return true; }
    public virtual void OnTalk() { }
    public virtual void OnMove() { }
    public virtual void OnPatroll() { }
}
