using System;
using UnityEngine;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.coreserver.controllers
{
	/// <summary>
	/// The server's clock: the reference time that login gives, moved on by the time played since.
	/// Each second it publishes a SecondElapsedEvent on the local bus.
	/// </summary>
	public class ServerTimeController : MonoBehaviour
	{
		public class SecondElapsedEvent : IMessageBusEvent
		{
		}

		[Inject] private IMessageBus _messageBus;

		private int _serverReferenceTime;
		private float _referenceRealTime;
		private int _lastTimestamp;

		// until the server tells its time, the device clock stands in for it
		private void Awake()
		{
			ServerReferenceTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// unix seconds of the server at this moment
		public int ServerReferenceTime
		{
			set
			{
				_serverReferenceTime = value;
				_referenceRealTime = UnityEngine.Time.realtimeSinceStartup;
				_lastTimestamp = value;
			}
		}

		public int Time
		{
			get { return GetServerTimestamp(); }
		}

		public int GetServerTimestamp()
		{
			return _serverReferenceTime + (int)(UnityEngine.Time.realtimeSinceStartup - _referenceRealTime);
		}

		public DateTime GetServerTime()
		{
			return DateTimeOffset.FromUnixTimeSeconds(GetServerTimestamp()).UtcDateTime;
		}

		private void Update()
		{
			int timestamp = GetServerTimestamp();
			if (timestamp != _lastTimestamp)
			{
				_lastTimestamp = timestamp;
				_messageBus.Notify(new SecondElapsedEvent());
			}
		}
	}
}
