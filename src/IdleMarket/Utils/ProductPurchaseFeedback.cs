/*
 * Animates a product icon flying from an origin to a target as purchase feedback, built as a
 * DOTween sequence that the caller receives.
 */
using Zaltanix.Core.Game.AssetsProviders;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Utils
{
    public class ProductPurchaseFeedback : MonoBehaviour
    {
        /// <summary>
        /// Uniform scale the icon is reset to at the start of each run, before it shrinks to zero
        /// at the end.
        /// </summary>
        [SerializeField] private float _scale = 0.25f;
        [SerializeField] private SpriteRenderer _icon;

        // Zenject dependencies
        [Inject] protected IAssetProvider AssetProvider { get; private set; }

        // Sequence
        public Sequence Show(string product, Vector3 origin, Vector3 target, float duration = 1.0f)
        {
            Sequence sequence = DOTween.Sequence();
            // Tags the sequence with a DOTween id so it can be controlled together with other
            // tweens that share that id.
            sequence.SetId("Gameplay");
            // Setup runs as the first step of the sequence, not when Show is called, so sprite
            // lookup and placement happen only when the sequence actually plays.
            sequence.AppendCallback(() => {
                Sprite sprite = AssetProvider.ProvideResourceByName<Sprite>(product);
                _icon.sprite = sprite;
                _icon.transform.position = origin;
                _icon.transform.localScale = Vector3.one * _scale;
                Camera camera = Camera.main;
                // The icon's forward axis is aligned with the ray from the main camera through the
                // icon, so the sprite faces along the view direction.
                var posToCam = (_icon.transform.position - camera.transform.position).normalized;
                _icon.transform.rotation = Quaternion.LookRotation(posToCam);
            });
            // One jump of height 2 takes 90% of the duration and the shrink takes the last 10%;
            // with duration 1.0 that is 0.9s then 0.1s.
            sequence.Append(_icon.transform.DOJump(target, 2.0f, 1, duration * 0.9f));
            sequence.Append(_icon.transform.DOScale(0.0f, duration * 0.1f));
            return sequence;
        }
    }
}
