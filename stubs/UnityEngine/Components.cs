// Stand-in for Unity's built-in components that render, animate or play sound (Animator, Animation,
// SpriteRenderer, Camera, AudioListener, AudioSource, AudioClip). Renderer and sound device are not
// rebuilt: animators keep their parameters, the camera only projects, a played sound prints a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();

        /// <summary>
        /// This stub's hash is a 17/31 polynomial over the characters, so its ids need not equal
        /// the ids Unity gives for the same name.
        /// </summary>
        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        /// <summary>
        /// All parameters share one float per id in this stub, so there is no type check and no
        /// warning for an unknown name, unlike Unity's typed controller parameters.
        /// </summary>
        public void SetBool(int id, bool value) => parameters[id] = value ? 1 : 0;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        /// <summary>
        /// A trigger set here stays set, because nothing consumes it; in Unity a transition that
        /// uses a trigger resets it.
        /// </summary>
        public void SetTrigger(int id) => SetBool(id, true);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public float GetFloat(int id) => parameters.TryGetValue(id, out float value) ? value : 0f;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public bool GetBool(int id) => GetFloat(id) != 0;
        public bool GetBool(string name) => GetBool(StringToHash(name));
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// In this stub nothing is animated, isPlaying never turns false and Play always returns
        /// true; Unity plays the default clip and returns false when there is none.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        float TanHalfFov => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        /// <summary>A perspective ray from the camera through the pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (2 * position.x / Screen.width - 1) * TanHalfFov * Aspect;
            float y = (2 * position.y / Screen.height - 1) * TanHalfFov;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float x = (local.x / (local.z * TanHalfFov * Aspect) + 1) / 2 * Screen.width;
            float y = (local.y / (local.z * TanHalfFov) + 1) / 2 * Screen.height;
            return new Vector3(x, y, local.z);
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>A sound device's job: prints one line instead.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("Sound: " + clip.name + " at " + position);
    }
}
