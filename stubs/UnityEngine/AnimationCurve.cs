// Stand-in for the Unity engine (UnityEngine.AnimationCurve, Keyframe): real Hermite evaluation.
namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public Keyframe[] keys { get; set; }

        // Before the first key and after the last the end values hold; between two keys a cubic
        // Hermite spline follows the out-tangent of the one and the in-tangent of the other.
        public float Evaluate(float time)
        {
            Keyframe[] k = keys;
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (time > k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
