// Stand-in for the Unity engine (UnityEngine.Matrix4x4): a 4x4 column-major matrix with its real math.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            m00 = column0.x; m01 = column1.x; m02 = column2.x; m03 = column3.x;
            m10 = column0.y; m11 = column1.y; m12 = column2.y; m13 = column3.y;
            m20 = column0.z; m21 = column1.z; m22 = column2.z; m23 = column3.z;
            m30 = column0.w; m31 = column1.w; m32 = column2.w; m33 = column3.w;
        }

        public float this[int row, int column]
        {
            get { return this[row + column * 4]; }
            set { this[row + column * 4] = value; }
        }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                }
                throw new IndexOutOfRangeException("Invalid matrix index!");
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                    case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                    case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                    case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public static Matrix4x4 zero { get { return new Matrix4x4(); } }
        public static Matrix4x4 identity
        {
            get { return new Matrix4x4(new Vector4(1f, 0f, 0f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, 1f, 0f), new Vector4(0f, 0f, 0f, 1f)); }
        }

        public Vector4 GetColumn(int index) { return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]); }

        public Vector3 MultiplyPoint(Vector3 point)
        {
            Vector3 r;
            r.x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
            r.y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
            r.z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
            float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
            w = 1f / w;
            r.x *= w; r.y *= w; r.z *= w;
            return r;
        }

        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            Vector3 r;
            r.x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
            r.y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
            r.z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
            return r;
        }

        public Vector3 MultiplyVector(Vector3 vector)
        {
            Vector3 r;
            r.x = m00 * vector.x + m01 * vector.y + m02 * vector.z;
            r.y = m10 * vector.x + m11 * vector.y + m12 * vector.z;
            r.z = m20 * vector.x + m21 * vector.y + m22 * vector.z;
            return r;
        }

        public static Matrix4x4 Scale(Vector3 vector)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = vector.x; m.m11 = vector.y; m.m22 = vector.z; m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 Rotate(Quaternion q)
        {
            float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
            float xx = q.x * x, yy = q.y * y, zz = q.z * z;
            float xy = q.x * y, xz = q.x * z, yz = q.y * z;
            float wx = q.w * x, wy = q.w * y, wz = q.w * z;
            Matrix4x4 m;
            m.m00 = 1f - (yy + zz); m.m10 = xy + wz; m.m20 = xz - wy; m.m30 = 0f;
            m.m01 = xy - wz; m.m11 = 1f - (xx + zz); m.m21 = yz + wx; m.m31 = 0f;
            m.m02 = xz + wy; m.m12 = yz - wx; m.m22 = 1f - (xx + yy); m.m32 = 0f;
            m.m03 = 0f; m.m13 = 0f; m.m23 = 0f; m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 m = Rotate(q);
            m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
            m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
            m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
            m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
            return m;
        }

        float[] ToArray()
        {
            float[] a = new float[16];
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) a[r * 4 + c] = this[r, c];
            return a;
        }

        // The determinant of a row-major 4x4 array, and its adjugate (the inverse times the determinant).
        static float Cofactors(float[] m, out float[] adj)
        {
            float s0 = m[0] * m[5] - m[4] * m[1];
            float s1 = m[0] * m[6] - m[4] * m[2];
            float s2 = m[0] * m[7] - m[4] * m[3];
            float s3 = m[1] * m[6] - m[5] * m[2];
            float s4 = m[1] * m[7] - m[5] * m[3];
            float s5 = m[2] * m[7] - m[6] * m[3];
            float c5 = m[10] * m[15] - m[14] * m[11];
            float c4 = m[9] * m[15] - m[13] * m[11];
            float c3 = m[9] * m[14] - m[13] * m[10];
            float c2 = m[8] * m[15] - m[12] * m[11];
            float c1 = m[8] * m[14] - m[12] * m[10];
            float c0 = m[8] * m[13] - m[12] * m[9];
            adj = new float[16];
            adj[0] = m[5] * c5 - m[6] * c4 + m[7] * c3;
            adj[1] = -m[1] * c5 + m[2] * c4 - m[3] * c3;
            adj[2] = m[13] * s5 - m[14] * s4 + m[15] * s3;
            adj[3] = -m[9] * s5 + m[10] * s4 - m[11] * s3;
            adj[4] = -m[4] * c5 + m[6] * c2 - m[7] * c1;
            adj[5] = m[0] * c5 - m[2] * c2 + m[3] * c1;
            adj[6] = -m[12] * s5 + m[14] * s2 - m[15] * s1;
            adj[7] = m[8] * s5 - m[10] * s2 + m[11] * s1;
            adj[8] = m[4] * c4 - m[5] * c2 + m[7] * c0;
            adj[9] = -m[0] * c4 + m[1] * c2 - m[3] * c0;
            adj[10] = m[12] * s4 - m[13] * s2 + m[15] * s0;
            adj[11] = -m[8] * s4 + m[9] * s2 - m[11] * s0;
            adj[12] = -m[4] * c3 + m[5] * c1 - m[6] * c0;
            adj[13] = m[0] * c3 - m[1] * c1 + m[2] * c0;
            adj[14] = -m[12] * s3 + m[13] * s1 - m[14] * s0;
            adj[15] = m[8] * s3 - m[9] * s1 + m[10] * s0;
            return s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
        }

        // General inverse by cofactors; the zero matrix when singular.
        public Matrix4x4 inverse
        {
            get
            {
                float[] adj;
                float det = Cofactors(ToArray(), out adj);
                if (Math.Abs(det) < 1e-20f) return zero;
                float inv = 1f / det;
                Matrix4x4 r = new Matrix4x4();
                for (int row = 0; row < 4; row++) for (int c = 0; c < 4; c++) r[row, c] = adj[row * 4 + c] * inv;
                return r;
            }
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                {
                    float s = 0f;
                    for (int k = 0; k < 4; k++) s += lhs[row, k] * rhs[k, col];
                    r[row, col] = s;
                }
            return r;
        }

        public bool Equals(Matrix4x4 other)
        {
            for (int i = 0; i < 16; i++) if (this[i] != other[i]) return false;
            return true;
        }
        public override bool Equals(object other) { return other is Matrix4x4 && Equals((Matrix4x4)other); }
        public override int GetHashCode() { return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1); }
        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            string s = "";
            for (int r = 0; r < 4; r++)
                s += this[r, 0].ToString("F5", c) + "\t" + this[r, 1].ToString("F5", c) + "\t" + this[r, 2].ToString("F5", c) + "\t" + this[r, 3].ToString("F5", c) + "\n";
            return s;
        }
    }
}
