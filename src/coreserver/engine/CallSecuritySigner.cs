/*
 * Signs and checks strings as lowercase hex MD5 digests of UTF-8 text. Sign appends the injected
 * server hash before hashing, and Check recomputes that signature for comparison.
 */
using System.Security.Cryptography;
using System.Text;
using zaltanix.security;
using Zenject;

namespace zaltanix.coreserver.engine
{
	public class CallSecuritySigner : ISecuritySigner
	{
		[Inject]
		private CoreServerSettings serverSettings;

		public bool Check(string sourceString, string sign)
		{
			// The comparison is exact and case-sensitive, so an uppercase hex signature fails.
			if (Sign(sourceString) != sign)
			{
				return false;
			}
			return true;
		}

		public string Md5(string sourceString)
		{
			UTF8Encoding utF8Encoding = new UTF8Encoding();
			byte[] bytes = utF8Encoding.GetBytes(sourceString);
			MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] array = mD5CryptoServiceProvider.ComputeHash(bytes);
			string text = "";
			for (int i = 0; i < array.Length; i++)
			{
				// Each byte becomes two lowercase hex digits, for example 0x0a as "0a". The 16
				// digest bytes therefore give 32 characters, and the final PadLeft leaves the
				// length unchanged.
				text += System.Convert.ToString(array[i], 16).PadLeft(2, '0');
			}
			return text.PadLeft(32, '0');
		}

		public string Sign(string stringToSign)
		{
			UTF8Encoding utF8Encoding = new UTF8Encoding();
			// The settings value goes after the input string, and serverSettings must be injected
			// before any Sign or Check.
			byte[] bytes = utF8Encoding.GetBytes(stringToSign + serverSettings.serverHash);
			MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] array = mD5CryptoServiceProvider.ComputeHash(bytes);
			string text = "";
			for (int i = 0; i < array.Length; i++)
			{
				text += System.Convert.ToString(array[i], 16).PadLeft(2, '0');
			}
			return text.PadLeft(32, '0');
		}
	}
}
