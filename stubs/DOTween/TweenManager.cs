// Stand-in for DOTween (tweening library): the list of running tweens and the hidden object that updates them every frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> _active = new List<Tween>();
        private static DOTweenComponent _runner;
        private static bool _runnerCreated;

        internal static List<Tween> Active
        {
            get { return _active; }
        }

        internal static void Add(Tween tween)
        {
            EnsureRunner();
            _active.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            _active.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in _active.ToArray())
                tween.UpdateRoot(deltaTime);
        }

        private static void EnsureRunner()
        {
            if (_runner != null)
                return;

            // The engine destroyed the runner (scene reset): tweens of that run are gone with it.
            if (_runnerCreated)
                _active.Clear();

            var gameObject = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(gameObject);
            _runner = gameObject.AddComponent<DOTweenComponent>();
            _runnerCreated = true;
        }
    }

    /// <summary>Hidden behaviour that advances the tweens on engine time.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
