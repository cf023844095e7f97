/*
 * Task that switches the game language at startup. It uses the forced language from KernelSettings
 * when one is set and the device language otherwise. A failed switch or an exception is logged
 * rather than thrown, so the task completes in every case.
 */
using System;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Utils;
using Zenject;

namespace zaltanix.kernel {
    public class TaskInitLocale : Task {
        [Inject]
        private KernelSettings _kernelSettings;

        protected override void DoStart() {
            dontRunAgain = true;

            try {
                if(!Language.SwitchLanguage(GetRequiredLanguage())) {
                    UnityEngine.Debug.LogError("Local localization loading failed");
                }
            } catch(Exception e) {
                UnityEngine.Debug.LogError("Local localization loading exception: " + e.Message);
            }

            Complete();
        }

        LanguageCode GetRequiredLanguage() {
            LanguageCode language;

            if(_kernelSettings.forcedLanguage == KernelSettings.LANGUAGE_CODE.DISABLED) {
                language = LanguageUtil.GetLanguageCode(LanguageUtil.GetDeviceLanguage());
            } else {
                // Converts between the two enums by member name. Every LANGUAGE_CODE other than
                // DISABLED needs a LanguageCode member spelled the same way, or Enum.Parse throws;
                // DoStart's try block catches that.
                language = (LanguageCode)Enum.Parse(typeof(LanguageCode), _kernelSettings.forcedLanguage.ToString());
            }

            return language;
        }
    }
}
