// Stand-in for UnityEngine (Unity engine): rendering, animation, audio and physics components as holders that draw and simulate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps the parameters it is given. With a controller, it plays the controller's clip of the name it was given
    // (no state graph): SetTrigger(p) and SetBool(p, true) play clip "p", SetBool(p, false) plays clip "p_false",
    // Play(state) plays clip "state"; while a clip plays on engine time, each of its events is sent once to the
    // animator's object (SendMessage), as the engine's animation events are.
    public class Animator : Behaviour
    {
        private static readonly List<Animator> _playing = new List<Animator>();

        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        [System.NonSerialized] private AnimationClip _clip;
        [System.NonSerialized] private float _clipTime;
        [System.NonSerialized] private int _nextEvent;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value) { _parameters[name] = value; PlayClip(value ? name : name + "_false", 0f); }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public void SetTrigger(string name) { PlayClip(name, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { PlayClip(stateName, normalizedTime); }
        public void Rebind() { _parameters.Clear(); StopClip(); }

        // A clip starts at normalizedTime of its length (its last event); from 1 on it has ended and sends nothing.
        private void PlayClip(string clipName, float normalizedTime)
        {
            AnimationClip clip = FindClip(clipName);
            if (clip == null) return;
            StopClip();
            if (normalizedTime >= 1f) return;
            _clip = clip;
            _clipTime = Mathf.Max(0f, normalizedTime) * clip.length;
            _nextEvent = 0;
            _playing.Add(this);
        }

        private AnimationClip FindClip(string clipName)
        {
            if (runtimeAnimatorController == null || runtimeAnimatorController.animationClips == null) return null;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                if (clip != null && clip.name == clipName) return clip;
            return null;
        }

        private void StopClip()
        {
            _clip = null;
            _playing.Remove(this);
        }

        private void Advance(float deltaTime)
        {
            if (Object.IsNull(this)) { StopClip(); return; }
            if (!isActiveAndEnabled) return;
            AnimationClip clip = _clip;
            _clipTime += deltaTime;
            AnimationEvent[] events = clip.events;
            while (_clip == clip && _nextEvent < events.Length && events[_nextEvent].time <= _clipTime)
                gameObject.SendMessage(events[_nextEvent++].functionName, SendMessageOptions.DontRequireReceiver);
            if (_clip == clip && _clipTime >= clip.length) StopClip();
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Animator animator in _playing.ToArray())
                if (animator._clip != null) animator.Advance(deltaTime);
        }

        internal static void ResetState() { _playing.Clear(); }
    }

    public sealed class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public enum PlayMode { StopAll = 4 }

    // Legacy animation: a state exists for each clip it holds (the default clip and those added); Play plays nothing.
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!_states.TryGetValue(name, out var s) && clip != null && clip.name == name) _states[name] = s = new AnimationState();
                return s;
            }
        }

        public void AddClip(AnimationClip c, string newName) { _states[newName] = new AnimationState(); }

        public bool Play(string animation, PlayMode mode) { return this[animation] != null; }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }

        private float _volume = 1f;
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { }
        public void Stop() { isPlaying = false; }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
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
