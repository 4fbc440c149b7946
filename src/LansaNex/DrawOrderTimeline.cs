/*
 * Animates a skeleton's draw order with keyframes held in two parallel arrays: key times in frames
 * and slot-index orders in drawOrderEntitys. setFrame fills one key. Apply picks the key in effect
 * at the given time and rewrites skeleton.drawOrder from skeleton.slots. ApplyFirst does the same
 * with key 0, whatever the time. A null order in a key restores the slots' own order.
 */
using System;
using System.Collections.Generic;

namespace LansaNex
{
    //描画順序を変更するためのアニメーション
    [Serializable]
    public class DrawOrderTimeline : Timeline
    {
        public float[] frames;                      //フレームのリスト
        public DrawOrderEntity[] drawOrderEntitys;  //描画リスト

        //フレーム数を指定
        public DrawOrderTimeline(int frameCount)
        {
            frames = new float[frameCount];
            drawOrderEntitys = new DrawOrderEntity[frameCount];
            for (int i = 0; i < frameCount; ++i)
            {
                // Every key gets an empty entity, so setFrame can assign its order without a null
                // check.
                drawOrderEntitys[i] = new DrawOrderEntity();
            }
        }

        //プロパティ
        public float[] Frames { get { return frames; } set { frames = value; } }
        public int FrameCount { get { return frames.Length; } }

        //キーフレームを設定、定義場所の空きを作り、インデックスと時間を指定する。drawOrder は skeleton.drawOrder を必要変更する。artset.slots 基準のインデックス。
        public void setFrame(int frameIndex, float time, int[] drawOrder)
        {
            frames[frameIndex] = time;
            drawOrderEntitys[frameIndex].order = drawOrder;
        }

        //this timeline を再生し、skeleton の状態を設定
        public void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            // Before the first key the draw order is left as it was; frames must hold at least one
            // key.
            if (time < frames[0]) return; // Time is before first frame.

            int frameIndex;
            if (time >= frames[frames.Length - 1]) // Time is after last frame.
                frameIndex = frames.Length - 1;
            else
                frameIndex = Animation.binarySearch(frames, time) - 1;

            List<Slot> drawOrder = skeleton.drawOrder;
            List<Slot> slots = skeleton.slots;
            int[] currOrder = drawOrderEntitys[frameIndex].order;
            if (currOrder == null)
            {
                // A null order means the slots' own order, so drawOrder is rebuilt as a copy of
                // slots.
                drawOrder.Clear();
                drawOrder.AddRange(slots);
            }
            else
            {
                // The list is overwritten in place, so drawOrder must already hold at least
                // currOrder.Length slots. With currOrder {2,0,1} it becomes slots[2], slots[0],
                // slots[1].
                for (int i = 0, n = currOrder.Length; i < n; i++)
                    drawOrder[i] = slots[currOrder[i]];
            }
        }

        public void ApplyFirst(Skeleton skeleton)
        {
            // An absent or empty entity array leaves the draw order untouched.
            if (drawOrderEntitys != null && drawOrderEntitys.Length > 0)
            {
                List<Slot> drawOrder = skeleton.drawOrder;
                List<Slot> slots = skeleton.slots;
                int[] currOrder = drawOrderEntitys[0].order;
                if (currOrder == null)
                {
                    drawOrder.Clear();
                    drawOrder.AddRange(slots);
                }
                else
                {
                    for (int i = 0, n = currOrder.Length; i < n; i++)
                        drawOrder[i] = slots[currOrder[i]];
                }
            }
        }

        //コピー
        public object MakeClone()
        {
            // MemberwiseClone shares the arrays, so frames and every order array are copied anew;
            // a null entity stays null in the copy.
            DrawOrderTimeline copy = MemberwiseClone() as DrawOrderTimeline;
            //フレーム
            if (frames != null)
            {
                copy.frames = new float[frames.Length];
                System.Array.Copy(frames, copy.frames, frames.Length);
            }

            //描画順序定義
            if (drawOrderEntitys != null)
            {
                copy.drawOrderEntitys = new DrawOrderEntity[frames.Length];
                for (int i = 0; i < frames.Length; ++i)
                {
                    DrawOrderEntity entityTmp = drawOrderEntitys[i];
                    if (entityTmp != null)
                    {
                        copy.drawOrderEntitys[i] = new DrawOrderEntity();
                        if (entityTmp.order != null)
                        {
                            copy.drawOrderEntitys[i].order = new int[entityTmp.order.Length];
                            System.Array.Copy(entityTmp.order, copy.drawOrderEntitys[i].order, entityTmp.order.Length);
                        }
                    }
                    else
                    {
                        copy.drawOrderEntitys[i] = null;
                    }
                }
            }
            return copy;
        }
    }
}
