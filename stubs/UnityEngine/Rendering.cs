// Stand-in for Unity's cameras, renderers and audio (Camera, Renderer, MeshRenderer, TrailRenderer,
// Material, RenderTexture, AudioSource, AudioListener): nothing is drawn or heard, they keep their
// state. Camera.WorldToScreenPoint projects with the camera's transform, a 60 degree view and its rect.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float w = rect.width * Screen.width, h = rect.height * Screen.height;
            float k = v.z == 0 ? 0 : (h * 0.5f) / ((float)Math.Tan(30 * Mathf.Deg2Rad) * v.z);
            return new Vector3(rect.x * Screen.width + w * 0.5f + v.x * k, rect.y * Screen.height + h * 0.5f + v.y * k, v.z);
        }
    }

    public class Material : Object { }

    public class RenderTexture : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour { }
}
