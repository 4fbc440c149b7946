/*
 * Plain data holder for one sprite layer's atlas region: its UV corners, a rotation flag, and the
 * original and packed sizes and offsets.
 */
using UnityEngine;
namespace LansaNex
{
    public class RsSpriteCollectionLayerData
    {
        public float u;
        public float v;
        public float u2;
        public float v2;
        public bool regionRotated;
        public float regionOriginalWidth;
        public float regionOriginalHeight;
        public float regionWidth;
        public float regionHeight;
        public float regionOffsetX;
        public float regionOffsetY;
    }
}
