// Stand-in for UnityEngine (Unity engine): rendering, animation, audio and physics components as holders that draw and simulate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps the parameters and the state it was told to play.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly HashSet<string> _triggers = new HashSet<string>();

        public string CurrentState { get; private set; }

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void SetTrigger(string name) { _triggers.Add(name); }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void Rebind() { _parameters.Clear(); _triggers.Clear(); CurrentState = null; }
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    // Legacy animation: a state exists for each clip it holds (the default clip and those added); Play records what plays.
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public string PlayingClip { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!_states.TryGetValue(name, out var s) && clip != null && clip.name == name) _states[name] = s = new AnimationState { name = name, clip = clip };
                return s;
            }
        }

        public void AddClip(AnimationClip c, string newName) { _states[newName] = new AnimationState { name = newName, clip = c }; }

        public bool Play(string animation, PlayMode mode)
        {
            if (this[animation] == null) return false;
            PlayingClip = animation;
            isPlaying = true;
            return true;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; if (withChildren) foreach (var p in Children()) p.isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; if (withChildren) foreach (var p in Children()) p.isPlaying = false; }

        private IEnumerable<ParticleSystem> Children()
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }

        private float _volume = 1f;
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public AudioClip LastOneShot { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { LastOneShot = c; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Collider : Component { }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    // No physics step: moves write straight to the Transform.
    public sealed class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
