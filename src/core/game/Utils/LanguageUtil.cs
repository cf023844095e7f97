/*
 * Gives the device language as Unity reports it, and maps any SystemLanguage, whether from the
 * device or not, to a LanguageCode with a switch. Each listed language gets its own code, the
 * three Chinese values share two codes, and every other value, Unknown included, gives EN.
 */
using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// The device language and the localisation code that stands for it.
    /// </summary>
    public static class LanguageUtil
    {
        public static SystemLanguage GetDeviceLanguage()
        {
            return Application.systemLanguage;
        }

        /// <summary>
        /// Languages without a translation fall back to English.
        /// </summary>
        public static LanguageCode GetLanguageCode(SystemLanguage language)
        {
            switch (language)
            {
                case SystemLanguage.Spanish:
                    return LanguageCode.ES;
                case SystemLanguage.German:
                    return LanguageCode.DE;
                case SystemLanguage.Portuguese:
                    return LanguageCode.PT;
                case SystemLanguage.Russian:
                    return LanguageCode.RU;
                case SystemLanguage.Italian:
                    return LanguageCode.IT;
                case SystemLanguage.French:
                    return LanguageCode.FR;
                // Plain and simplified Chinese both give ZH; only traditional Chinese gives ZH_TW.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    return LanguageCode.ZH;
                case SystemLanguage.ChineseTraditional:
                    return LanguageCode.ZH_TW;
                default:
                    return LanguageCode.EN;
            }
        }
    }
}
