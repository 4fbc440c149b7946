// Stand-in for the Spine runtime's attachment kinds as this project customised them (namespace
// LansaNex), on top of the first commit's src/LansaNex/Attachment.cs: a region is a textured quad
// placed on a bone, a mesh a textured polygon on a bone, a skinned mesh a polygon whose vertices
// are weighted over several bones; each of these computes its vertices in skeleton space from the
// current bone transforms. A bounding box is only named (nothing reads its polygon).
using System;

namespace LansaNex
{
    public class RegionAttachment : Attachment
    {
        public float x, y, rotation, scaleX = 1, scaleY = 1, width, height;
        public float r = 1, g = 1, b = 1, a = 1;
        public float[] offset = new float[8];
        public float[] uvs = new float[8];

        public RegionAttachment(string name) : base(name) { }

        /// UVs per corner in the order left-bottom, left-top, right-top, right-bottom.
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            if (rotate)
            {
                uvs[X1] = u2; uvs[Y1] = v2;
                uvs[X2] = u; uvs[Y2] = v2;
                uvs[X3] = u; uvs[Y3] = v;
                uvs[X4] = u2; uvs[Y4] = v;
            }
            else
            {
                uvs[X1] = u; uvs[Y1] = v2;
                uvs[X2] = u; uvs[Y2] = v;
                uvs[X3] = u2; uvs[Y3] = v;
                uvs[X4] = u2; uvs[Y4] = v2;
            }
        }

        /// Corner positions relative to the bone, from the attachment's size, scale, rotation and place.
        public void UpdateOffset()
        {
            float localX = -width / 2 * scaleX, localY = -height / 2 * scaleY;
            float localX2 = width / 2 * scaleX, localY2 = height / 2 * scaleY;
            float radians = rotation * (float)Math.PI / 180f;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            offset[X1] = localX * cos - localY * sin + x;
            offset[Y1] = localY * cos + localX * sin + y;
            offset[X2] = localX * cos - localY2 * sin + x;
            offset[Y2] = localY2 * cos + localX * sin + y;
            offset[X3] = localX2 * cos - localY2 * sin + x;
            offset[Y3] = localY2 * cos + localX2 * sin + y;
            offset[X4] = localX2 * cos - localY * sin + x;
            offset[Y4] = localY * cos + localX2 * sin + y;
        }

        public void ComputeWorldVertices(Bone bone, float[] worldVertices)
        {
            bone.LocalToWorld(offset, 8, worldVertices);
        }
    }

    public class MeshAttachment : Attachment
    {
        public float[] vertices = new float[0];
        public float[] regionUVs = new float[0];
        public float[] uvs = new float[0];
        public int[] triangles = new int[0];
        public float r = 1, g = 1, b = 1, a = 1;

        public MeshAttachment(string name) : base(name) { }

        /// The sprite's rectangle in its texture, set by the attachment loader.
        public float regionU, regionV, regionU2 = 1, regionV2 = 1;
        public bool regionRotate;

        /// UVs from the region-relative ones, mapped into the sprite's rectangle.
        public void UpdateUVs()
        {
            uvs = MapUVs(regionUVs, regionU, regionV, regionU2, regionV2, regionRotate);
        }

        internal static float[] MapUVs(float[] regionUVs, float u, float v, float u2, float v2, bool rotate)
        {
            float width = u2 - u, height = v2 - v;
            float[] uvs = new float[regionUVs.Length];
            for (int i = 0; i + 1 < regionUVs.Length; i += 2)
            {
                if (rotate)
                {
                    uvs[i] = u + regionUVs[i + 1] * width;
                    uvs[i + 1] = v + height - regionUVs[i] * height;
                }
                else
                {
                    uvs[i] = u + regionUVs[i] * width;
                    uvs[i + 1] = v + regionUVs[i + 1] * height;
                }
            }
            return uvs;
        }

        /// Deformed vertices from the slot (when a timeline set them) take the place of the setup ones.
        public void ComputeWorldVertices(Slot slot, float[] worldVertices)
        {
            float[] source = slot.attachmentVerticesCount == vertices.Length ? slot.attachmentVertices : vertices;
            slot.bone.LocalToWorld(source, vertices.Length, worldVertices);
        }
    }

    public class SkinnedMeshAttachment : Attachment
    {
        /// Per vertex: the bone count, then that many bone indices.
        public int[] bones = new int[0];
        /// Per weighted bone of each vertex: x, y, weight.
        public float[] weights = new float[0];
        public float[] regionUVs = new float[0];
        public float[] uvs = new float[0];
        public int[] triangles = new int[0];
        public float r = 1, g = 1, b = 1, a = 1;

        public SkinnedMeshAttachment(string name) : base(name) { }

        /// The sprite's rectangle in its texture, set by the attachment loader.
        public float regionU, regionV, regionU2 = 1, regionV2 = 1;
        public bool regionRotate;

        public void UpdateUVs()
        {
            uvs = MeshAttachment.MapUVs(regionUVs, regionU, regionV, regionU2, regionV2, regionRotate);
        }

        public void ComputeWorldVertices(Slot slot, float[] worldVertices)
        {
            var skeletonBones = slot.skeleton.bones;
            bool deformed = slot.attachmentVerticesCount > 0;
            float[] ffd = slot.attachmentVertices;
            int w = 0, f = 0;
            for (int v = 0, b = 0; v < bones.Length; w += 2)
            {
                float wx = 0, wy = 0;
                int nn = bones[v++] + v;
                for (; v < nn; v++, b += 3, f += 2)
                {
                    Bone bone = skeletonBones[bones[v]];
                    float vx = weights[b], vy = weights[b + 1], weight = weights[b + 2];
                    if (deformed) { vx += ffd[f]; vy += ffd[f + 1]; }
                    wx += (vx * bone.m00 + vy * bone.m01 + bone.worldX) * weight;
                    wy += (vx * bone.m10 + vy * bone.m11 + bone.worldY) * weight;
                }
                worldVertices[w] = wx;
                worldVertices[w + 1] = wy;
            }
        }
    }

    public class BoundingBoxAttachment : Attachment
    {
        public BoundingBoxAttachment(string name) : base(name) { }
    }
}
