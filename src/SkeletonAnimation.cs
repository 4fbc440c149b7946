// Stand-in for Spine's SkeletonAnimation component (the Unity side), as this project used it on top
// of its own src/SkeletonRenderer.cs: it owns the skeleton's animation state, plays the named
// animation (looping or once) at a time scale, advances it every frame and applies it to the
// skeleton, and keeps the mesh cache keys (animation, frame) that SkeletonRenderer reads. It stays in
// src/ because it derives from SkeletonRenderer.
using UnityEngine;
using LansaNex;

[ExecuteInEditMode]
public class SkeletonAnimation : SkeletonRenderer
{
	public delegate void SkeletonAnimationDelegate( SkeletonAnimation skeleton, LansaNex.AnimationState state );

	/// <summary>Called before the skeleton is rebuilt by Reset, with the state being dropped.</summary>
	public event SkeletonAnimationDelegate OnResetBefore;
	/// <summary>Called after Reset, with the new state.</summary>
	public event SkeletonAnimationDelegate OnResetAfter;

	/// <summary>Frames per second at which mesh cache frames are counted.</summary>
	private const float CashingFrameRate = 30f;

	public bool loop = true;
	public float timeScale = 1;

	[System.NonSerialized]
	public LansaNex.AnimationState state;

	/// <summary>The animation played after a reset.</summary>
	[SerializeField]
	private string _animationName;

	public string InitAnimationName
	{
		get { return _animationName; }
		set { _animationName = value; }
	}

	/// <summary>
	/// The animation on track 0. Setting another name starts it with the current loop flag; setting
	/// an empty name clears the track.
	/// </summary>
	public string AnimationName
	{
		get
		{
			TrackEntry entry = state == null ? null : state.GetCurrent( 0 );
			return entry == null ? null : entry.Animation.Name;
		}
		set
		{
			_animationName = value;
			if ( state == null )
			{
				return;
			}
			TrackEntry entry = state.GetCurrent( 0 );
			if ( entry != null && entry.Animation.Name == value && entry.Loop == loop )
			{
				return;
			}
			if ( string.IsNullOrEmpty( value ) )
			{
				state.ClearTrack( 0 );
			}
			else if ( skeleton.Data.FindAnimation( value ) != null )
			{
				state.SetAnimation( 0, value, loop );
			}
		}
	}

	/// <summary>Starts the named animation (from its beginning) at the given time scale.</summary>
	public void SetAnimationName( string animationName, float animationTimeScale = 1f )
	{
		timeScale = animationTimeScale;
		_animationName = animationName;
		if ( state == null || string.IsNullOrEmpty( animationName ) || skeleton.Data.FindAnimation( animationName ) == null )
		{
			return;
		}
		state.SetAnimation( 0, animationName, loop );
	}

	public void SetTimeScale( float scale )
	{
		timeScale = scale;
	}

	public override void Reset()
	{
		if ( OnResetBefore != null )
		{
			OnResetBefore( this, state );
		}

		base.Reset();
		if ( !valid )
		{
			state = null;
			return;
		}

		state = new LansaNex.AnimationState( new AnimationStateData( skeleton.Data ) );
		if ( !string.IsNullOrEmpty( _animationName ) && skeleton.Data.FindAnimation( _animationName ) != null )
		{
			state.SetAnimation( 0, _animationName, loop );
			Update( 0 );
		}

		if ( OnResetAfter != null )
		{
			OnResetAfter( this, state );
		}
	}

	public virtual void Update()
	{
		Update( Time.deltaTime );
	}

	/// <summary>Advances the animation by delta seconds (scaled) and poses the skeleton.</summary>
	public virtual void Update( float delta )
	{
		if ( !valid || state == null )
		{
			return;
		}

		delta *= timeScale;
		skeleton.Update( delta );
		state.Update( delta );
		state.Apply( skeleton );
		skeleton.UpdateWorldTransform();
		UpdateCashingInfo( delta );
	}

	/// <summary>
	/// Works out which cached mesh frame the current pose is: the animation on track 0 and the frame
	/// within it, counted at 30 frames a second.
	/// </summary>
	public void UpdateCashingInfo( float delta )
	{
		TrackEntry entry = state == null ? null : state.GetCurrent( 0 );
		if ( entry == null || entry.Animation.Duration <= 0 )
		{
			IsHaveCashingTrack = false;
			return;
		}

		IsHaveCashingTrack = true;
		CashingAnimID = entry.Animation.Name.GetHashCode();
		CashingMaxFrame = Mathf.Max( 1, Mathf.CeilToInt( entry.Animation.Duration * CashingFrameRate ) );
		float time = entry.Loop ? entry.Time % entry.Animation.Duration : Mathf.Min( entry.Time, entry.Animation.Duration );
		CashingFrame = Mathf.Min( CashingMaxFrame - 1, (int)( time * CashingFrameRate ) );
	}
}
