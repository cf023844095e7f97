using Zaltanix.Frameworks.MVC;

namespace zaltanix.corebase
{
	/// <summary>
	/// A player of the user's account, over its saved data.
	/// </summary>
	public class Player : IModel
	{
		public PlayerDynamicModel Data { get; private set; }

		public string Id
		{
			get { return Data.id; }
			set { Data.id = value; }
		}

		public void Init(PlayerDynamicModel data)
		{
			Data = data;
		}
	}
}
