/*
 * Downloads a URL's text with UnityWebRequest inside a coroutine on this MonoBehaviour, retrying
 * on network or HTTP errors. StopEngine cancels every download still running.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace zaltanix.coreserver.downloader
{
	public class GenericDownloader : MonoBehaviour, IGenericDownloader
	{
		public void DownloadText(string url, int retries, float seconds, Action<string> onOk, Action<int> onFail)
		{
			StartCoroutine(Download(url, retries, seconds, onOk, onFail));
		}

		public void InitEngine()
		{
		}

		public void StopEngine()
		{
			StopAllCoroutines();
		}

		private IEnumerator Download(string url, int retries, float seconds, Action<string> onOk, Action<int> onFail)
		{
			// Each failure uses up one retry. onFail gets the response code only when retries
			// reaches zero, so retries of 3 means at most three attempts. With zero or less,
			// nothing is requested and no callback fires.
			while (retries > 0)
			{
				UnityWebRequest web = UnityWebRequest.Get(url);
				yield return web.Send();
				if (web.isNetworkError || web.isHttpError)
				{
					UnityEngine.Debug.LogError("ERROR DOWNLOADING " + url + " Pending retries: " + retries);
					if (--retries == 0 && onFail != null)
					{
						onFail((int)web.responseCode);
					}
					web.Dispose();
					continue;
				}
				if (onOk != null)
				{
					onOk(web.downloadHandler.text);
				}
				web.Dispose();
				break;
			}
		}
	}
}
