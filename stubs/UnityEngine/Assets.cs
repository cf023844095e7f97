// Stand-in for UnityEngine (Unity engine): asset types (TextAsset, Sprite, textures, audio, meshes, materials, clips) as blank holders.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text) { _text = text ?? ""; }

        public string text { get { return _text; } }
        public override string ToString() { return _text; }
    }

    public class Texture : Object { }

    // No image decoding: a downloaded texture is a blank placeholder named after its file.
    public sealed class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        // Seconds of sound: a blank placeholder holds none.
        public float length { get { return 0f; } }
    }

    public class Material : Object { }

    public sealed class Mesh : Object { }

    // A clip holds no curves here, only its events; its length runs to its last event.
    public sealed class AnimationClip : Object
    {
        private AnimationEvent[] _events = new AnimationEvent[0];

        public AnimationEvent[] events
        {
            get { return _events; }
            set { _events = (AnimationEvent[])(value ?? new AnimationEvent[0]).Clone(); Array.Sort(_events, (a, b) => a.time.CompareTo(b.time)); }
        }

        public float length { get { return _events.Length == 0 ? 0f : _events[_events.Length - 1].time; } }

        public void AddEvent(AnimationEvent animationEvent)
        {
            var added = new AnimationEvent[_events.Length + 1];
            _events.CopyTo(added, 0);
            added[_events.Length] = animationEvent;
            events = added;
        }
    }

    // A call sent to the animator's object when its clip reaches time.
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    // The clips an Animator can play.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
    }

    // Evaluates with Hermite interpolation between keys (the engine's curve form).
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                var a = keys[i]; var b = keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return last.value;
        }
    }
}
