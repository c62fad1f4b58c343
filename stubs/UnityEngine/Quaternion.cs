// Stand-in for the Unity engine (UnityEngine.Quaternion): real maths (Euler order Z, X, Y as Unity).
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Vector3 eulerAngles
        {
            get
            {
                float m02 = 2f * (x * z + y * w), m22 = 1f - 2f * (x * x + y * y);
                float m10 = 2f * (x * y + z * w), m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - x * w);
                float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - y * w);
                float sx = Math.Max(-1f, Math.Min(1f, -m12));
                double ex = Math.Asin(sx), ey, ez;
                if (Math.Abs(sx) < 0.99999f)
                {
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    ey = Math.Atan2(-m20, m00);
                    ez = 0.0;
                }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
            set { this = Euler(value); }
        }

        static float Wrap(double radians)
        {
            float deg = (float)(radians * Mathf.Rad2Deg) % 360f;
            if (deg < 0f) deg += 360f;
            return deg + 0f;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f) return identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return d > 0.999999f ? 0f : (float)(Math.Acos(d) * 2.0 * Mathf.Rad2Deg);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = Dot(a, b) < 0f ? -1f : 1f;
            Quaternion r = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            return Normalize(r);
        }

        static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q, q));
            if (m < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized, to = toDirection.normalized;
            float d = Mathf.Clamp(Vector3.Dot(from, to), -1f, 1f);
            Vector3 axis = Vector3.Cross(from, to);
            if (axis.sqrMagnitude < 1E-12f)
            {
                if (d > 0f) return identity;
                // Opposite directions: half a turn about any axis at right angles to them.
                axis = Vector3.Cross(from, Vector3.right);
                if (axis.sqrMagnitude < 1E-12f) axis = Vector3.Cross(from, Vector3.up);
            }
            return AngleAxis((float)(Math.Acos(d) * Mathf.Rad2Deg), axis);
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero forward gives identity silently here, whereas Unity also returns identity but
            // logs a message that the viewing vector is zero.
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            if (r.sqrMagnitude == 0f) return FromToRotation(Vector3.forward, f);
            Vector3 u = Vector3.Cross(f, r);
            // Rotation matrix with columns r, u, f turned into a quaternion.
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(qv x v) + 2 qv x (qv x v)
            Vector3 qv = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(qv, v) * 2f;
            return v + t * q.w + Vector3.Cross(qv, t);
        }

        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            Quaternion q = (Quaternion)other;
            return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
    }
}
