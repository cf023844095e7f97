using System;
using System.Collections;
using System.Text;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Kernel;
using Zaltanix.Server.Engine.Events;
using zaltanix.coreserver.calls;
using zaltanix.json;
using zaltanix.kernel;
using zaltanix.security;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace zaltanix.coreserver.engine
{
	/// <summary>
	/// Sends the calls one at a time, in the scheduler's order: each call's parameters go as a JSON
	/// body, signed, in a POST to the server URL followed by the command. The reply carries
	/// result (ErrorCodes.ResultOK when the command was done) and, when it was not, errorCode.
	/// A done reply is poured onto the call before it ends well; any other ends it failed.
	/// Started, success, server error (a network failure is ErrorCodes.ConnectionError) and
	/// client error (a reply that can't be read) are published on the global bus.
	/// With KernelSettings.BlockCallOnInvalidSession, once the server answers a call's session is
	/// invalid (ErrorCodes.ResultSessionNotFound), the calls that carry that session are dropped
	/// unsent, as Stop drops them; those of the next login's session go.
	/// </summary>
	public class WebCallJsonEngine : MonoBehaviour, IWebCallEngine
	{
		public const string SignHeader = "X-Sign";
		private const int LoggedReplyLength = 400;

		private class ReplyResult
		{
			public int result;
			public int errorCode;
		}

		[Inject] private IWebCallScheduler _scheduler;
		[Inject] private CoreServerSettings _serverSettings;
		[Inject] private ISecuritySigner _securitySigner;
		[Inject] private IJsonSystem _jsonSystem;
		[Inject] private IMessageBusGlobalSubscriber _messageBus;
		[Inject] private WebCallJsonEngineSettings _settings;
		[Inject] private KernelSettings _kernelSettings;

		private CallBase _currentCall;
		private object _invalidSession;

		public void AddNewCall(CallBase newCall)
		{
			_scheduler.AddRequest(newCall);
		}

		public void InitEngine()
		{
		}

		// drops the waiting calls and the one on its way; their callbacks are not called
		public void Stop()
		{
			StopAllCoroutines();
			_scheduler.Clear();
			_currentCall = null;
		}

		private void Update()
		{
			if (_currentCall != null)
			{
				return;
			}
			CallBase call = _scheduler.GetNextCallToProcess();
			object session;
			if (call != null && _kernelSettings.BlockCallOnInvalidSession && _invalidSession != null
				&& call.callParameters.TryGetValue("session", out session) && _invalidSession.Equals(session))
			{
				Debug.LogWarning("Call " + call.command + " not sent: the server answered its session is invalid");
			}
			else if (call != null)
			{
				_currentCall = call;
				StartCoroutine(Process(call));
			}
		}

		private IEnumerator Process(CallBase call)
		{
			_messageBus.Notify(new CallStartedEvent(call));

			string body = _jsonSystem.SerializeObject(call.callParameters);
			string url = _serverSettings.serverURL.TrimEnd('/') + "/" + call.command.TrimStart('/');
			if (_settings.logCalls)
			{
				Debug.Log("Call " + url + " " + body);
			}

			UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
			request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body));
			request.downloadHandler = new DownloadHandlerBuffer();
			request.SetRequestHeader("Content-Type", "application/json");
			request.SetRequestHeader(SignHeader, _securitySigner.Sign(body));
			request.timeout = _settings.timeout;
			yield return request.Send();

			_currentCall = null;
			if (request.isNetworkError)
			{
				Debug.LogWarning("Call " + call.command + " failed to reach the server: " + request.error);
				request.Dispose();
				EndWithServerError(call, ErrorCodes.ConnectionError, ErrorCodes.ConnectionError, "");
				yield break;
			}

			string reply = request.downloadHandler.text;
			request.Dispose();
			if (_settings.logCalls)
			{
				Debug.Log("Reply " + call.command + " " + (reply.Length > LoggedReplyLength ? reply.Substring(0, LoggedReplyLength) + "…" : reply));
			}
			OnReply(call, reply);
		}

		private void OnReply(CallBase call, string reply)
		{
			ReplyResult replyResult;
			try
			{
				replyResult = _jsonSystem.DeserializeObject<ReplyResult>(reply);
				if (replyResult == null)
				{
					throw new FormatException("Empty reply");
				}
				if (replyResult.result == ErrorCodes.ResultOK)
				{
					_jsonSystem.PopulateObject(reply, call);
				}
			}
			catch (Exception exception)
			{
				Debug.LogError("Call " + call.command + " got a reply it can't read: " + exception.Message);
				call.result = ErrorCodes.ResultCallError;
				call.errorCode = ErrorCodes.UnexpectedException;
				_messageBus.Notify(new CallClientErrorEvent(call, exception, reply ?? ""));
				call.Terminate(false);
				return;
			}

			if (replyResult.result != ErrorCodes.ResultOK)
			{
				int errorCode = replyResult.errorCode != 0 ? replyResult.errorCode : replyResult.result;
				if (errorCode == ErrorCodes.ResultSessionNotFound)
				{
					call.callParameters.TryGetValue("session", out _invalidSession);
				}
				EndWithServerError(call, replyResult.result, errorCode, reply);
				return;
			}

			_messageBus.Notify(new CallSuccessEvent(call, reply));
			call.Terminate(true);
		}

		private void EndWithServerError(CallBase call, int result, int errorCode, string reply)
		{
			call.result = result;
			call.errorCode = errorCode;
			_messageBus.Notify(new CallServerErrorEvent(call, errorCode, reply));
			call.Terminate(false);
		}
	}
}
