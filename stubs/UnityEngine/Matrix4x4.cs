// Stand-in for the Unity engine (UnityEngine.Matrix4x4): real maths (column vectors, as Unity).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        // m[row, column], stored row by row.
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 m = new Matrix4x4();
                m.m00 = m.m11 = m.m22 = m.m33 = 1f;
                return m;
            }
        }

        public float this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                    case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                    case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                    case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
                    case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
                    case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
                    case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
                    default: throw new System.IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        // Translation, rotation and scale: T * R * S.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 c0 = q * new Vector3(s.x, 0f, 0f), c1 = q * new Vector3(0f, s.y, 0f), c2 = q * new Vector3(0f, 0f, s.z);
            Matrix4x4 m = new Matrix4x4();
            m.m00 = c0.x; m.m01 = c1.x; m.m02 = c2.x; m.m03 = pos.x;
            m.m10 = c0.y; m.m11 = c1.y; m.m12 = c2.y; m.m13 = pos.y;
            m.m20 = c0.z; m.m21 = c1.z; m.m22 = c2.z; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public Matrix4x4 inverse
        {
            get
            {
                // Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero.
                float[,] a = new float[4, 8];
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++) a[r, c] = this[r, c];
                    a[r, r + 4] = 1f;
                }
                for (int col = 0; col < 4; col++)
                {
                    int pivot = col;
                    for (int r = col + 1; r < 4; r++)
                        if (System.Math.Abs(a[r, col]) > System.Math.Abs(a[pivot, col])) pivot = r;
                    if (System.Math.Abs(a[pivot, col]) < 1E-12f) return new Matrix4x4();
                    for (int c = 0; c < 8; c++) { float t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t; }
                    float p = a[col, col];
                    for (int c = 0; c < 8; c++) a[col, c] /= p;
                    for (int r = 0; r < 4; r++)
                    {
                        if (r == col || a[r, col] == 0f) continue;
                        float f = a[r, col];
                        for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
                    }
                }
                Matrix4x4 m = new Matrix4x4();
                for (int r = 0; r < 4; r++)
                    for (int c = 0; c < 4; c++) m[r, c] = a[r, c + 4];
                return m;
            }
        }

        public Vector3 MultiplyPoint(Vector3 v)
        {
            float w = m30 * v.x + m31 * v.y + m32 * v.z + m33;
            Vector3 r = MultiplyPoint3x4(v);
            return w != 0f && w != 1f ? r / w : r;
        }

        public Vector3 MultiplyPoint3x4(Vector3 v)
        {
            return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z + m03,
                m10 * v.x + m11 * v.y + m12 * v.z + m13,
                m20 * v.x + m21 * v.y + m22 * v.z + m23);
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z,
                m10 * v.x + m11 * v.y + m12 * v.z,
                m20 * v.x + m21 * v.y + m22 * v.z);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
            return m;
        }

        public override string ToString()
        {
            return string.Format("{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
                m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
        }
    }
}
