/*
 * Downloads text by URL with a retry count and a seconds value, returning the text or an integer
 * on failure.
 */
using System;

namespace zaltanix.coreserver.downloader{
	public interface IGenericDownloader
	{
		void InitEngine();
		void StopEngine();
		void DownloadText(string url,int retries,float seconds,Action<string> onOk,Action<int> onFail);
	}
}
