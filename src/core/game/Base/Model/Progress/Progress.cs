using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Progress
{
    /// <summary>
    /// The user's progress in one chapter, over its saved data.
    /// </summary>
    public class Progress : IModel
    {
        public ProgressDynamicModel Data { get; private set; }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public Progress(ProgressDynamicModel data)
        {
            Data = data;
        }
    }
}
