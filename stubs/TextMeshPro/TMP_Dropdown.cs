// Stand-in for TextMeshPro (text rendering): TMP_Dropdown, a list of options and the selected index.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [SerializeField]
        private List<OptionData> _options = new List<OptionData>();

        [SerializeField]
        private int _value;

        public List<OptionData> options
        {
            get { return _options; }
        }

        public int value
        {
            get { return _value; }
        }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
                _options.Add(new OptionData(option));
        }
    }
}
