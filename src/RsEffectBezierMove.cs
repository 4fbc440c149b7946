/*
 * Holds three spawned effects (start, moving loop, end) and the four points of a cubic Bezier
 * path. InitPos derives the two control points from the endpoints, and Begin tweens the loop
 * effect's GameObject along that path. Assigning any effect property despawns the previous value
 * first, but only if it loops; DespawnAllEffect despawns all three regardless.
 */
using System;
using UnityEngine;
using PathologicalGames;

public class RsEffectBezierMove
{
	private RsEffectControl	m_fmStart;	//시작 이펙트(spawn다한 상태)
	private RsEffectControl	m_fmLoop;	//이동 이펙트(spawn 다한 상태)
	private RsEffectControl	m_fmEnd;	//마지막 이펙트(spawn다한 상태)
	
	//우선 베지어만 사현
	public Vector3		startPos		= new Vector3();	//시작위치
	public Vector3		middlePos0		= new Vector3();	//중간위치
	public Vector3		middlePos1		= new Vector3();	//중간위치2
	public Vector3		endPos			= new Vector3();	//최종위치
	
public float		elapsedTime;		//이동시간
public int			CurrentMoveCount;	//현재 이동 카운트
public int			TotalMoveCount;		//이펙트가 이동해야할 총 카운트

public RsEffectControl Effect_Start
{
get
{
return m_fmStart;
}
set
{
// Replacing an effect despawns the old one only if it loops (OnlyLoop true); a non-looping one is
// just dropped and runs out on its own.
if (m_fmStart != null)
{
RsEffect.DeSpawnEffectCtrl(ref m_fmStart, true, false);
}
m_fmStart = value;
}
}
public RsEffectControl Effect_Loop
{
get
{
return m_fmLoop;
}
set
{
if (m_fmLoop != null)
{
RsEffect.DeSpawnEffectCtrl(ref m_fmLoop, true, false);
}
m_fmLoop = value;
}
}
public RsEffectControl Effect_End
{
get
{
return m_fmEnd;
}
set
{
if (m_fmEnd != null)
{
RsEffect.DeSpawnEffectCtrl(ref m_fmEnd, true, false);
}
m_fmEnd = value;
}
}

/// <summary>
/// Control heights are fractions of the start-to-end distance, measured along the in-plane
/// perpendicular. For example, from (0,0,0) to (10,0,0), the cross product of +Z with +X gives
/// (0,1,0), which is scaled to (0,10,0). Then control0_Pos 0.25 with height 0.5 gives middlePos0
/// (2.5,5,0).
/// </summary>
public void InitPos( Vector3 from, Vector3 to, float control0_Pos, float control0_Height, float control1_Pos, float control1_Height, bool depthIsZero = true)
{
	startPos = from;
	endPos = to;

	if (depthIsZero)
	{
		startPos.z = 0f;
		endPos.z = 0f;
	}

	//normal
	Vector3 fromTo = endPos - startPos;
	float distance = fromTo.magnitude;

	// If from equals to after flattening, normalized is zero, so both control points collapse onto
	// startPos.
	Vector3 normal = Vector3.Cross(new Vector3(0f, 0f, 1f), fromTo.normalized);
	normal.z = 0;
	normal.Normalize();

	normal *= distance;

	middlePos0 = Vector3.Lerp(startPos, endPos, control0_Pos) + normal * control0_Height;
	middlePos1 = Vector3.Lerp(startPos, endPos, control1_Pos) + normal * control1_Height;

}

/// <summary>
/// Returns null when no loop effect is assigned; the start and end effects are never moved by the
/// tween.
/// </summary>
public RsUITweenBezierMove Begin( float duration )
{
	if (Effect_Loop != null)
		return RsUITweenBezierMove.Begin(Effect_Loop.gameObject, duration, startPos, middlePos0, middlePos1, endPos, RsUITweenBezierMove.ePosType.ToUI);

	return null;
}
      
 //모든 이펙트 디스폰
public void DespawnAllEffect()
{
// OnlyLoop false despawns each effect whether or not it loops and sets all three fields to null.
RsEffect.DeSpawnEffectCtrl(ref m_fmStart, false, false);
RsEffect.DeSpawnEffectCtrl(ref m_fmLoop, false, false);
RsEffect.DeSpawnEffectCtrl(ref m_fmEnd, false, false);
}
}
