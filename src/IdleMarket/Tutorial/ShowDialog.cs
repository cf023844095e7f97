/*
 * Runs one tutorial dialog as a blocking state. On entry it locks input to the background button,
 * locks the camera and shows the localized message with a face. When the dialog reports its line
 * done, it optionally hides the dialog first. After that it optionally unlocks input and camera.
 * The state stays active until that last step calls Finish.
 */
using HutongGames.PlayMaker;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class ShowDialog : TutorialAction
    {
        public FsmString MessageKey;
        public FsmString MessageSheet;
        public FsmBool HideOnExit;
        public FsmBool UnlockInputOnExit;
        public FsmBool UnlockCameraOnExit;
        public TutorialDialog.Face Face;

        public override void OnEnter()
        {
			TutorialSystem.LockInput("TutorialBackgroundButton");
			TutorialSystem.LockCamera();
			TutorialSystem.ShowDialog(MessageKey.Value, MessageSheet.Value, Face, OnLineDispached);
        }

        private void OnLineDispached()
        {
            if (HideOnExit.Value)
                TutorialSystem.HideDialog(OnDialogDispatched);
            else
                OnDialogDispatched();
        }

        /// <summary>
        /// Runs after the line is done, or after the hide animation when HideOnExit is set, so
        /// unlocking never happens while the dialog is still closing.
        /// </summary>
        private void OnDialogDispatched()
        {
            if (UnlockInputOnExit.Value)
                TutorialSystem.UnlockInput();

            if (UnlockCameraOnExit.Value)
                TutorialSystem.UnlockCamera();

            Finish();
        }
    }
}
