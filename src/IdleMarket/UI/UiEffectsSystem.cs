/*
 * Flies money and gem particle trails across the UI canvas to their target effects, and updates
 * the market balances when the flights run. World-space origins are turned into canvas coordinates
 * through the world camera's viewport and the canvas size cached by Initialize, so Initialize must
 * run before any world-origin overload. Each flight is a DOTween sequence tagged "UI": place and
 * play the trail, move it to the target over one second, apply the market change, play the target
 * effect, then play the end sound. MenuEvent is a serializable UnityEvent carrying a MarketMenu.
 */
namespace Zaltanix.IdleMarket.UI
{
    using DG.Tweening;
    using Zaltanix.Core.Game.Audio;
    using Zaltanix.IdleMarket.Market;
    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using Zenject;

    public class UiEffectsSystem : MonoBehaviour
    {
        #region Dependencies
        [Inject]
        private AudioSystem _audioSystem;

        #endregion

        [Header("References")]
        [SerializeField]
        private Canvas _uiCanvas;
        [SerializeField]
        private Camera _worldCamera;

        [Header("Particles")]
        [SerializeField]
        private ParticleSystem _gemsExplosion;
        [SerializeField]
        private ParticleSystem _gemsTrail;
        [SerializeField]
        private ParticleSystem _gemsTarget;

        [SerializeField]
        private ParticleSystem _moneyExplosion;
        [SerializeField]
        private ParticleSystem _moneyTrail;
        [SerializeField]
        private ParticleSystem _moneyTarget;

        private RectTransform _canvasRect;
        /// <summary>
        /// Half the canvas size; subtracting it moves the origin from the bottom-left corner to the
        /// centre. On a 1080x1920 canvas it is (540, 960), so viewport (0.5, 0.5) maps to (0, 0).
        /// </summary>
        private Vector2 _uiOffset;

        #region Members

        [field: Inject]
        protected MarketSystem MarketSystem { get; private set; }

        #endregion

        public void Initialize()
        {
            _canvasRect = _uiCanvas.GetComponent<RectTransform>();
            _uiOffset = new Vector2((float)(_canvasRect.sizeDelta.x * 0.5), (float)(_canvasRect.sizeDelta.y * 0.5));

            // Trails start hidden, and each sequence shows its trail only after moving it to the
            // origin.
            _moneyTrail.gameObject.SetActive(false);
            _gemsTrail.gameObject.SetActive(false);
        }

        public void AddMoneyAnimated(double amount, Vector3 worldOrigin)
        {
            var uiOrigin = ConvertWorldToCanvasPoint(worldOrigin);
            AddMoneyAnimated(amount, uiOrigin);
        }

        public void AddMoneyAnimated(double amount, Vector2 uiPosition)
        {
            var rect = _moneyTrail.GetComponent<RectTransform>();
            var seq = DOTween.Sequence();
            seq.SetId("UI");
            seq.AppendCallback(() =>
            {
                // Setting the position inside the first callback places the trail when the
                // sequence starts playing, not when it is built.
                rect.anchoredPosition = uiPosition;
                _moneyTrail.gameObject.SetActive(true);
                _moneyTrail.Play();
            });
            // This moves the trail in world space toward the target's world position, while the
            // start is set as an anchored canvas position.
            seq.Append(_moneyTrail.transform.DOMove(_moneyTarget.transform.position, 1));
            seq.AppendCallback(() =>
            {
                // The money is added only after the one-second flight, so the balance rises as the
                // trail arrives.
                MarketSystem.AddMoneyAmount(amount);
            });
            seq.AppendCallback(() =>
            {
                _moneyTarget.Play();
                _moneyTrail.gameObject.SetActive(false);
            }).OnComplete(PlayEndSound);

        }

        /// <summary>
        /// Gems with no origin fly from the canvas centre, as the menus that pass Vector2.zero do.
        /// </summary>
        public void AddGemsAnimated(int amount)
        {
            AddGemsAnimated(amount, Vector2.zero);
        }

        public void AddGemsAnimated(int amount, Vector3 worldOrigin)
        {
            var uiOrigin = ConvertWorldToCanvasPoint(worldOrigin);
            AddGemsAnimated(amount, uiOrigin);
        }

        public void AddGemsAnimated(int amount, Vector2 uiPosition)
        {
            var rect = _gemsTrail.GetComponent<RectTransform>();
            var seq = DOTween.Sequence();
            seq.SetId("UI");
            seq.AppendCallback(() =>
            {
                // SpendGems runs when the flight starts and AddGems with the same amount runs when
                // it lands.
                MarketSystem.SpendGems(amount);
                rect.anchoredPosition = uiPosition;
                _gemsTrail.gameObject.SetActive(true);
                _gemsTrail.Play();
            });
            seq.Append(_gemsTrail.transform.DOMove(_gemsTarget.transform.position, 1));
            seq.AppendCallback(() =>
            {
                MarketSystem.AddGems(amount);
                _gemsTarget.Play();
                _gemsTrail.gameObject.SetActive(false);
            }).OnComplete(PlayEndSound);
        }

        public void ShowGemsExplosion()
        {
            // The explosions play their sound and particles at once, with no sequence and no
            // change to market balances.
            _audioSystem.Play("ui_win_resource");
            _gemsExplosion.Play();
        }

        public void ShowMoneyExplosion()
        {
            _audioSystem.Play("ui_win_resource");
            _moneyExplosion.Play();
        }

        private Vector2 ConvertWorldToCanvasPoint(Vector3 worldPoint)
        {
            // The viewport point runs from 0 to 1 across the camera view, and the cast drops its
            // depth.
            var normalizedPoint = (Vector2)_worldCamera.WorldToViewportPoint(worldPoint);
            var uiPoint = new Vector2(normalizedPoint.x * _canvasRect.sizeDelta.x, normalizedPoint.y * _canvasRect.sizeDelta.y);
            return uiPoint - _uiOffset;
        }

        private void PlayEndSound()
        {
            _audioSystem.Play("ui_count_resource");
        }
    }

    [Serializable]
    public class MenuEvent : UnityEvent<MarketMenu>
    {
    }
}
