/*
 * Serializable inspector entry pairing a sprite with an integer range: the slider edits a Vector2
 * within 0–99, and MinValue and MaxValue floor its x and y to ints.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System;

namespace Zaltanix.IdleMarket.UI.Utils
{
    [Serializable]
    public struct StatDynamicVisuals
    {
        [SerializeField, MinMaxSlider(0, 99, true)] Vector2 MinMaxValues;
        [HideInInspector] public int MinValue { get { return Mathf.FloorToInt(MinMaxValues.x); } }
        [HideInInspector] public int MaxValue { get { return Mathf.FloorToInt(MinMaxValues.y); } }
        [PreviewField] public Sprite Image;
    }
}
