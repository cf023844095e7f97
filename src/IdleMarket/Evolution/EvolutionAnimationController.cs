/*
 * Plays the market evolution cutscene. StartAnimation applies the visuals for the new level at
 * once and starts the attached PlayableDirector. A DOTween sequence runs the change-visuals
 * callback after a fixed delay, and the finished callback fires when the director stops.
 */
using System;
using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;

namespace Zaltanix.IdleMarket.Evolution
{
    [RequireComponent(typeof(PlayableDirector))]
    public class EvolutionAnimationController : MonoBehaviour
    {
        [Serializable]
        public struct EvolutionLevelVisuals
        {
            public int Level;
            public Sprite Sky;
            public Mesh Mesh;
        }

        [SerializeField] float _timeToChangeVisuals = 2f;

        [SerializeField] SpriteRenderer _sky;

        [Header("References")]
        [SerializeField] MeshFilter[] _cityRows;
        [SerializeField] TextMeshProUGUI _cityNameLabel;
        [SerializeField] TextMeshProUGUI _multiplierLabel;
        [SerializeField] TextMeshPro _openingLabel;

        [Header("Settings")] 
        [SerializeField] EvolutionLevelVisuals[] _visuals;

        Action OnChangeVisuals;
        Action OnFinished;
        
        protected MarketSystem MarketSystem { get; private set; }

        public void StartAnimation(MarketSystem marketSystem, int evolutionLevel, Action onChangeVisuals = null, Action onFinished = null)
        {
            Debug.Log($"#Evolution# Showing evolution animtion to level {evolutionLevel}");
            
            // This must be set before ApplyVisuals, which reads the evolution multiplier from it.
            MarketSystem = marketSystem;
            ApplyVisuals(evolutionLevel);
            OnChangeVisuals = onChangeVisuals;
            OnFinished = onFinished;
            
            var director = GetComponent<PlayableDirector>();
            director.Play();
            // Removing the handler before adding it keeps repeated calls from subscribing it
            // twice.
            director.stopped -= OnDirectorAnimationFinished;
            director.stopped += OnDirectorAnimationFinished;
            
            // The delayed callback is the onChangeVisuals argument, and _timeToChangeVisuals
            // defaults to 2 seconds; the sequence is tagged with the id UI.
            var seq = DOTween.Sequence().SetId("UI").AppendInterval(_timeToChangeVisuals).AppendCallback(() => onChangeVisuals?.Invoke());
            seq.Play();
        }

        void OnDirectorAnimationFinished(PlayableDirector director)
        {
            OnFinished?.Invoke();
        }

        EvolutionLevelVisuals FindVisuals(int level)
        {
            foreach (var visuals in _visuals)
            {
                if (visuals.Level == level)
                {
                    return visuals;
                }
            }

            // With no matching level, the last entry is used, so with levels 1, 2 and 3 a request
            // for 5 gives level 3; the array needs at least one entry.
            return _visuals[_visuals.Length - 1];
        }

        void ApplyVisuals(int level)
        {
            EvolutionLevelVisuals visuals = FindVisuals(level);
            
            Debug.Log($"#Evolution# Applying visuals for level {visuals.Level}");

            _sky.sprite = visuals.Sky;
            foreach (MeshFilter meshFilter in _cityRows)
            {
                meshFilter.mesh = visuals.Mesh;
            }

            // The title key uses the requested level rather than the level of the visuals found,
            // so a fallback still shows its own title.
            _cityNameLabel.text = Language.Get($"TITLE_{level}", "EVOLUTIONS");
            _openingLabel.text = Language.Get("OPENING", "EVOLUTIONS");
            _multiplierLabel.text = $"x{MarketSystem.GetEvolutionMultiplier(level)}";
        }
    }
}
