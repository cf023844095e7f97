namespace Zaltanix.Core.Game.Base.Model.Progress
{
    /// <summary>
    /// How far the user got in a chapter (a tutorial, for one): the last level reached.
    /// </summary>
    public class ProgressDynamicModel
    {
        public string id;
        public string templateId;
        public int currentLevel;
    }
}
