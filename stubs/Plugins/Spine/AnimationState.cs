// Stand-in for the Spine runtime's animation state (namespace LansaNex): tracks that play an
// animation over time, looping or once, applying its timelines to the skeleton and raising Start,
// End, Complete (once per finished loop) and Event callbacks.
using System.Collections.Generic;

namespace LansaNex
{
    /// <summary>
    /// This holds only the skeleton data, whereas Spine's AnimationStateData also keeps mix
    /// durations between animations; nothing here crossfades when SetAnimation replaces a track.
    /// </summary>
    public class AnimationStateData
    {
        private readonly SkeletonData skeletonData;

        public AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get { return skeletonData; } }
    }

    public class TrackEntry
    {
        internal Animation animation;
        internal bool loop;
        internal float time, lastTime = -1, endTime;

        public Animation Animation { get { return animation; } }
        public bool Loop { get { return loop; } set { loop = value; } }
        public float Time { get { return time; } set { time = value; } }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, LansaNex.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        private readonly AnimationStateData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        private readonly List<LansaNex.Event> events = new List<LansaNex.Event>();

        public AnimationState(AnimationStateData data)
        {
            this.data = data;
        }

        public AnimationStateData Data { get { return data; } }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= tracks.Count) return;
            TrackEntry current = tracks[trackIndex];
            if (current == null) return;
            if (End != null) End(this, trackIndex);
            tracks[trackIndex] = null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new System.ArgumentException("Animation not found: " + animationName);
            return SetAnimation(trackIndex, animation, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = new TrackEntry { animation = animation, loop = loop, endTime = animation.duration };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            if (tracks[trackIndex] != null && End != null) End(this, trackIndex);
            tracks[trackIndex] = entry;
            if (Start != null) Start(this, trackIndex);
            return entry;
        }

        /// <summary>
        /// This only advances each track's time, whereas Spine's Update also applies a time scale
        /// and moves on to entries queued with AddAnimation, which this stub does not have.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current != null) current.time += delta;
            }
        }

        /// Applies each track to the skeleton and raises the events and completions passed since the
        /// last call.
        public void Apply(Skeleton skeleton)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                events.Clear();
                float time = current.time;
                bool loop = current.loop;
                if (!loop && time > current.endTime) time = current.endTime;
                current.animation.Apply(skeleton, current.lastTime, time, loop, events);
                for (int e = 0; e < events.Count; e++)
                {
                    if (Event != null) Event(this, i, events[e]);
                }
                float endTime = current.endTime;
                if (endTime > 0 && (loop ? (current.lastTime % endTime > time % endTime) : (current.lastTime < endTime && time >= endTime)))
                {
                    int count = (int)(time / endTime);
                    if (Complete != null) Complete(this, i, count);
                }
                current.lastTime = current.time;
            }
        }
    }
}
