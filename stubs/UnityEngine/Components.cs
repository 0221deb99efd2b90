// A stand-in for the Unity engine: the components with plain state (cameras, canvases, lines,
// sound, meshes, constant force) and the UI's Text, Image and Slider. There is no renderer and no
// sound device: they keep what the scripts set. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float screenWidth = 1024, screenHeight = 768;

        public float fieldOfView { get; set; } = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                    if (c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var result = new List<Camera>();
                foreach (GameObject go in Engine.AllObjects(true))
                    if (go.GetComponent<Camera>() is Camera c && c.enabled)
                        result.Add(c);
                return result.ToArray();
            }
        }

        float Focal { get { return screenHeight / 2 / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        /// <summary>Pixels from the bottom left corner; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.rotation.Inverse() * (position - transform.position);
            return new Vector3(screenWidth / 2 + p.x / p.z * Focal, screenHeight / 2 + p.y / p.z * Focal, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var direction = new Vector3((position.x - screenWidth / 2) / Focal, (position.y - screenHeight / 2) / Focal, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 torque { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Color color { get; set; } = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Its value stays within minValue..maxValue; maxValue is 1 until set.</summary>
    public class Slider : Behaviour
    {
        float sliderValue, min, max = 1;

        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp(value, min, max); }
        }

        public float minValue
        {
            get { return min; }
            set { min = value; this.value = sliderValue; }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = sliderValue; }
        }
    }
}
