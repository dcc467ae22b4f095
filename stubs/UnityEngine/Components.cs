// Stand-in for the Unity engine's Animator, Camera, Canvas, CanvasGroup, Light, Terrain, ParticleSystem and
// TrailRenderer components, written for this project. What it really does: keeps the values the game sets
// (animator parameters, speed, the last played state; clips of a supplied controller that triggers start,
// with their events sent by name; camera depth/field of view; ...); nothing is drawn or
// animated. Camera projects with a simple pinhole model from fieldOfView on the fixed
// 1920x1080 screen; Camera.main is the first active, enabled camera tagged "MainCamera".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time;

        public int fullPathHash { get { return hash; } }
        public float normalizedTime { get { return time; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        AnimatorStateInfo state;

        public float speed = 1f;

        public static int StringToHash(string name)
        {
            // Stable (not the runtime's randomised string hash).
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state.hash = stateNameHash;
            state.time = normalizedTime;
        }

        /// <summary>The animator controller (art in Unity; the game's start supplies what its scripts rely on).</summary>
        public RuntimeAnimatorController runtimeAnimatorController;
        AnimationClip playing;

        /// <summary>
        /// Evaluates the animator: a set trigger that starts one of the controller's clips (with its blend
        /// parameter at the clip's value) is consumed and the clip plays from its start; play time advances by
        /// deltaTime * speed and the clip's events are sent by name to the scripts on this object as it passes them.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (runtimeAnimatorController != null)
            {
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                {
                    if (!triggers.Contains(clip.trigger) || (clip.blendParameter != null && Math.Abs(GetFloat(clip.blendParameter) - clip.blendValue) > 0.01f)) continue;
                    triggers.Remove(clip.trigger);
                    playing = clip;
                    state.hash = StringToHash(clip.name);
                    state.time = 0f;
                    break;
                }
            }
            if (playing == null) return;
            AnimationClip current = playing;
            float from = state.time * current.length;
            float to = from + deltaTime * speed;
            state.time = current.length > 0f ? to / current.length : 1f;
            if (to >= current.length) playing = null;
            foreach (AnimationEvent e in current.events)
            {
                if ((e.time > from || from == 0f) && e.time <= to) gameObject.SendMessage(e.functionName);
            }
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    Animator a = c as Animator;
                    if (a != null && !a.destroyed && a.enabled) a.Update(deltaTime);
                }
            }
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    /// <summary>A clip of the controller: the trigger (and blend parameter value) that starts it, its length and events.</summary>
    public class AnimationClip : Object
    {
        public string trigger;
        public string blendParameter;
        public float blendValue;
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.FindOwn(typeof(Camera)) as Camera;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
            float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            float nx = l.x * f / aspect / z;
            float ny = l.y * f / z;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            Vector3 l = new Vector3(nx * position.z * aspect / f, ny * position.z / f, position.z);
            return transform.position + transform.rotation * l;
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public enum LightShadows
    {
        None = 0,
        Soft = 2
    }

    public sealed class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public sealed class Terrain : Behaviour
    {
        public float detailObjectDensity = 1f;
        public float heightmapPixelError = 5f;
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>Nothing is emitted here.</summary>
        public void Play() { }
        public void Pause() { }
    }

    public class Renderer : Component
    {
        Material instance;

        /// <summary>This renderer's own material (made on first use, as Unity copies the shared one).</summary>
        public Material material
        {
            get
            {
                if (instance == null) instance = new Material { name = name + " (Instance)" };
                return instance;
            }
            set { instance = value; }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>Removes the trail's points; there are none to remove here.</summary>
        public void Clear() { }
    }
}
