namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Checks the way to the game server: it sends a text (voice) and the server answers it back
	/// (echo).
	/// </summary>
	public class CallEcho : CallBase
	{
		public string voice { set { AddParameter("voice", value); } }

		public string echo;

		[Zenject.Inject]
		public void OnInject()
		{
			this.command = "Test/Echo";
		}
	}
}
