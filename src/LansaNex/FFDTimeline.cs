/*
 * Deforms an attachment's vertices over time. Each key holds a full vertex array. Apply
 * interpolates between the two keys around the given time and writes the result, blended by alpha,
 * into the slot's attachmentVertices buffer. It acts only while the slot shows the attachment
 * named attachmentName, and easing between keys comes from GetCurvePercent in the CurveTimeline
 * base. MakeClone deep-copies the frames, the vertex arrays and the curves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LansaNex {
    //フレームに関する情報
    [Serializable]
    public class FFDEntity
    {
        public float[] vertices;                //ワーピング用の位置情報
    }

    //アニメーション情報
    [Serializable]
    public class FFDTimeline : CurveTimeline
    {
        public int slotIndex;                   //Slot のインデックス
        public string attachmentName;           //Spine 内に定義されている Attachment の名前
        public float[] frames;                  //フレーム
        public FFDEntity[] frameEntitys;        //フレーム情報
        public bool isSplitData;                //data が文字数分割されたかを判定
        public string skinName;                 //スキン名
        
        //フレーム数を指定
        public FFDTimeline(int frameCount, string skin) : base(frameCount)
        {
            frames = new float[frameCount];
            skinName = skin;
            frameEntitys = new FFDEntity[frameCount];
            for (int i = 0; i < frameCount; ++i)
            {
                frameEntitys[i] = new FFDEntity();
            }
        }

        //プロパティ
        public int SlotIndex { get { return slotIndex; } set { slotIndex = value; } }
        public float[] Frames { get { return frames; } set { frames = value; } }

        //キーフレームを設定、定義場所の空きを作り、インデックスと時間を指定する。
        public void setFrame(int frameIndex, float time, float[] vertices) {
            frames[frameIndex] = time;
            frameEntitys[frameIndex].vertices = vertices;
        }

        //this timeline を再生し、skeleton の状態を設定
        public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            Slot slot = skeleton.slots[slotIndex];
            // Nothing happens unless the slot currently shows the attachment this timeline
            // targets.
            if (slot.attachment == null || !slot.attachment.Name.Equals(attachmentName)) return;

            float[] frames = this.frames;
            if (time < frames[0]) { //最初のフレームより前
                // Before the first key, a count of 0 marks the slot as having no deformed
                // vertices.
                slot.attachmentVerticesCount = 0;
                return;
            }

            FFDEntity[] frameEntitys = this.frameEntitys;
            // Key 0 fixes the vertex count, and every key is read with this length.
            int vertexCount = frameEntitys[0].vertices.Length;

            float[] vertices = slot.attachmentVertices;

            // A buffer of another length holds data for a different vertex layout, so blending is
            // turned off and the key values are written outright.
            if (vertices.Length != vertexCount) alpha = 1;
            // The buffer only grows; a longer one is reused, and attachmentVerticesCount tells how
            // much of it is valid.
            if (vertices.Length < vertexCount)
            {
                vertices = new float[vertexCount];
                slot.attachmentVertices = vertices;
            }

            slot.attachmentVerticesCount = vertexCount;

            //最終フレームよりあと
            if (time >= frames[frames.Length - 1]) {
                float[] lastVertices = frameEntitys[frames.Length - 1].vertices;
                if (alpha < 1) {
                    for (int i = 0; i < vertexCount; i++) vertices[i] += (lastVertices[i] - vertices[i]) * alpha;
                }
                else {
                    Array.Copy(lastVertices, 0, vertices, 0, vertexCount);
                }
                return;
            }

            //前後のフレームの間
            int frameIndex = Animation.binarySearch(frames, time);
            float frameTime = frames[frameIndex];
            // Fraction of the way from the previous key to the next. With keys at 1.0 and 2.0 and
            // time 1.25, this is 1 - (-0.75 / -1) = 0.25. The result is clamped to 0..1 and eased
            // by the curve of the segment that starts at the previous key.
            float percent = 1 - (time - frameTime) / (frames[frameIndex - 1] - frameTime);
            percent = GetCurvePercent(frameIndex - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

            float[] prevVertices = frameEntitys[frameIndex - 1].vertices;
            float[] nextVertices = frameEntitys[frameIndex].vertices;

            if (alpha < 1)
            {
                for (int i = 0; i < vertexCount; i++)
                {
                    float prev = prevVertices[i];
                    // Moves the current vertex toward the interpolated value by alpha, so alpha
                    // 0.5 moves it halfway.
                    vertices[i] += (prev + (nextVertices[i] - prev) * percent - vertices[i]) * alpha;
                }
            }
            else {
                for (int i = 0; i < vertexCount; i++)
                {
                    float prev = prevVertices[i];
                    vertices[i] = prev + (nextVertices[i] - prev) * percent;
                }
            }
        }

        //コピー
        public override object MakeClone()
        {
            FFDTimeline copy = MemberwiseClone() as FFDTimeline;
            copy.curves = MakeCloneCurves();
            //フレーム
            if (frames != null)
            {
                copy.frames = new float[frames.Length];
                System.Array.Copy(frames, copy.frames, frames.Length);
            }
            //フレーム情報
            if (frameEntitys != null)
            {
                // Each copied entity gets its own vertex array. A null source entity becomes an
                // entity with null vertices, not a null element.
                copy.frameEntitys = new FFDEntity[frames.Length];
                for (int i = 0; i < frames.Length; ++i)
                {
                    copy.frameEntitys[i] = new FFDEntity();
                    FFDEntity entityTmp = frameEntitys[i];
                    if (entityTmp != null)
                    {
                        copy.frameEntitys[i].vertices = new float[entityTmp.vertices.Length];
                        System.Array.Copy(entityTmp.vertices, copy.frameEntitys[i].vertices, entityTmp.vertices.Length);
                    } else
                    {
                        copy.frameEntitys[i].vertices = null;
                    }
                    
                }
            }
            return copy;
        }
    }
}
