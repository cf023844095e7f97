// Stand-in for Odin Inspector (editor inspector attributes): the attributes the fields carry; they only shape the editor, so they hold their arguments and do nothing.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Unlike Odin Inspector, nothing reads these, so Unity's default inspector draws the fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string tab)
        {
            TabName = tab;
        }

        public string TabName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TableListAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ShowInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreviewFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            ShowFields = showFields;
        }

        public float MinValue { get; private set; }
        public float MaxValue { get; private set; }
        public bool ShowFields { get; private set; }
    }
}
