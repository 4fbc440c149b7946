/*
 * Switches a bone's horizontal flip flag at keyframes stored as interleaved time and flag pairs.
 * FlipYTimeline reuses the same timing and overrides only SetFlip, to set the vertical flag
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LansaNex
{
    //水平方向の反転情報
    [Serializable]
    public class FlipXTimeline : Timeline
    {
        public int boneIndex;                       //Bone のインデックス
        public float[] frames;                      //フレーム

        public FlipXTimeline(int frameCount)
        {
            // Two floats per key: the time at the even index and 1 or 0 for the flag at the odd
            // one. SetFrame(1, t, true) writes frames[2]=t and frames[3]=1.
            frames = new float[frameCount << 1];
        }

        //プロパティ
        public int BoneIndex { get { return boneIndex; } set { boneIndex = value; } }
        public float[] Frames { get { return frames; } set { frames = value; } }
        public int FrameCount { get { return frames.Length >> 1; } }

        //キーフレームを設定、定義場所の空きを作り、インデックスと時間を指定する。
        public void SetFrame(int frameIndex, float time, bool flip)
        {
            frameIndex *= 2;
            frames[frameIndex] = time;
            frames[frameIndex + 1] = (flip ? 1 : 0);
        }

        //this timeline を再生し、skeleton の状態を設定
        public void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0])
            {
                // When time has wrapped below the first key, replaying up to int.MaxValue applies
                // the last key so a loop does not skip it.
                if (lastTime > time) Apply(skeleton, lastTime, int.MaxValue, null, 0);
                return;
            }
            else if (lastTime > time) lastTime = -1;

            int frameIndex = (time >= frames[frames.Length - 2] ? frames.Length : Animation.binarySearch(frames, time, 2)) - 2;
            // A key that lies before lastTime was applied on an earlier call, so the bone is not
            // set again.
            if (frames[frameIndex] < lastTime) return;

            bool flipX = frames[frameIndex + 1] != 0;
            SetFlip(skeleton.bones[boneIndex], flipX);
        }

        protected virtual void SetFlip(Bone bone, bool flip)
        {
            bone.flipX = flip;
        }

        //コピー
        public object MakeClone()
        {
            FlipXTimeline copy = MemberwiseClone() as FlipXTimeline;
            if (frames != null)
            {
                copy.frames = new float[frames.Length];
                System.Array.Copy(frames, copy.frames, frames.Length);
            }

            return copy;
        }
    }

    //垂直方向の反転情報
    public class FlipYTimeline : FlipXTimeline
    {
        public FlipYTimeline(int frameCount) : base(frameCount) { }

        protected override void SetFlip(Bone bone, bool flip)
        {
            bone.flipY = flip;
        }
    }
}
