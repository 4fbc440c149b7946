// Stand-in for the Unity engine (UnityEngine.Camera): a camera with its real projection math
// (orthographic and perspective, from its transform and the screen or target size); it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    public sealed class Camera : Behaviour
    {
        static Camera s_Current;
        float m_Aspect = -1f;

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Set only while a camera renders (inside Render()).
        public static Camera current { get { return s_Current; } }

        static List<Camera> Live()
        {
            List<Camera> list = new List<Camera>();
            foreach (Camera c in FindObjectsOfType<Camera>())
                if (c.isActiveAndEnabled) list.Add(c);
            list.Sort((a, b) => a.depth.CompareTo(b.depth));
            return list;
        }
        public static int allCamerasCount { get { return Live().Count; } }
        public static int GetAllCameras(Camera[] cameras)
        {
            List<Camera> live = Live();
            int n = Math.Min(cameras.Length, live.Count);
            for (int i = 0; i < n; i++) cameras[i] = live[i];
            return n;
        }

        // ---- sizes ----

        float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                float w = TargetWidth, h = TargetHeight;
                float x0 = Mathf.Clamp01(r.xMin) * w, x1 = Mathf.Clamp01(r.xMax) * w;
                float y0 = Mathf.Clamp01(r.yMin) * h, y1 = Mathf.Clamp01(r.yMax) * h;
                return new Rect(x0, y0, x1 - x0, y1 - y0);
            }
            set
            {
                float w = TargetWidth, h = TargetHeight;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // ---- matrices (camera space looks down -Z, as in Unity) ----

        Vector3 Position { get { return transform != null ? transform.position : Vector3.zero; } }
        Quaternion Rotation { get { return transform != null ? transform.rotation : Quaternion.identity; } }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 view = Matrix4x4.TRS(Position, Rotation, Vector3.one).inverse;
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * view;
            }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        // Half the view's width and height at a forward distance (the same at every distance when orthographic).
        void HalfExtents(float distance, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * distance;
            halfW = halfH * aspect;
        }

        // Camera-local (x right, y up, z forward distance) <-> viewport (0..1, z = forward distance).
        Vector3 LocalToViewport(Vector3 local)
        {
            float halfW, halfH;
            HalfExtents(local.z, out halfW, out halfH);
            float vx = halfW != 0f ? (local.x / halfW + 1f) * 0.5f : 0.5f;
            float vy = halfH != 0f ? (local.y / halfH + 1f) * 0.5f : 0.5f;
            return new Vector3(vx, vy, local.z);
        }

        Vector3 ViewportToLocal(Vector3 v)
        {
            float halfW, halfH;
            HalfExtents(v.z, out halfW, out halfH);
            return new Vector3((v.x * 2f - 1f) * halfW, (v.y * 2f - 1f) * halfH, v.z);
        }

        Vector3 WorldToLocal(Vector3 world) { return Quaternion.Inverse(Rotation) * (world - Position); }
        Vector3 LocalToWorld(Vector3 local) { return Position + Rotation * local; }

        public Vector3 WorldToViewportPoint(Vector3 position) { return LocalToViewport(WorldToLocal(position)); }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return LocalToWorld(ViewportToLocal(position)); }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, Rotation * Vector3.forward);
            }
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, near - Position);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        // Draws nothing: the target is left as the clear flags make it.
        public void Render()
        {
            Camera previous = s_Current;
            s_Current = this;
            try
            {
                // Skybox is treated like SolidColor and clears to backgroundColor; Unity draws the
                // skybox material there when one is set.
                if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
                    targetTexture.ClearTo(backgroundColor);
            }
            finally
            {
                s_Current = previous;
            }
        }
    }
}
