// A plain stand-in for the Unity engine: the camera, blank placeholder sprites, the UI and the
// audio mixer, whose only output is a printed line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width * 2 - 1) * halfWidth, centre.y + (position.y / Screen.height * 2 - 1) * orthographicSize, centre.z + position.z);
        }
    }

    /// <summary>
    /// A blank placeholder with a name, one world unit square.
    /// </summary>
    public class Sprite : Object
    {
        internal Vector3 size = new Vector3(1, 1, 0);

        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        public Bounds bounds
        {
            // Only the size is set, so the centre is always the origin, unlike Unity, whose
            // renderer bounds are in world space around the object.
            get { return new Bounds { size = sprite == null ? new Vector3() : sprite.size }; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixer(params string[] parameters)
        {
            foreach (string parameter in parameters)
            {
                exposed[parameter] = 0;
            }
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            Console.WriteLine(name + " = " + value.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}
