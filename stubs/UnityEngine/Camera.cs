// Stand-in for the Unity engine (UnityEngine.Camera): holds its settings and projects points with real maths; draws nothing.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>
        /// Held only: nothing renders, so cullingMask, clearFlags and backgroundColor change no
        /// image here, unlike Unity, where they decide what each frame draws.
        /// </summary>
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // The enabled camera tagged MainCamera, as in Unity.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        /// <summary>
        /// Always derived from the pixel rect. Unity's aspect can also be set, but this stub has no
        /// setter.
        /// </summary>
        public float aspect { get { Rect r = pixelRect; return r.height == 0f ? 1f : r.width / r.height; } }

        // Half the size of the view at distance 1 (perspective) or at any distance (orthographic).
        void HalfExtents(float distance, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            halfW = halfH * aspect;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfW, halfH;
            HalfExtents(p.z, out halfW, out halfH);
            Rect r = pixelRect;
            float vx = halfW == 0f ? 0f : p.x / halfW, vy = halfH == 0f ? 0f : p.y / halfH;
            return new Vector3(r.x + (vx + 1f) * 0.5f * r.width, r.y + (vy + 1f) * 0.5f * r.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float vx = r.width == 0f ? 0f : (position.x - r.x) / r.width * 2f - 1f;
            float vy = r.height == 0f ? 0f : (position.y - r.y) / r.height * 2f - 1f;
            float halfW, halfH;
            HalfExtents(position.z, out halfW, out halfH);
            Transform t = transform;
            return t.position + t.rotation * new Vector3(vx * halfW, vy * halfH, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }
}
