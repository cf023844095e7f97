namespace zaltanix.security{
	/// <summary>
	/// Interface to create a security signer to sign and check a data
	/// </summary>
	public interface ISecuritySigner{
		/// <summary>
		/// This method creates a md5 hash of a sourceString
		/// </summary>
		/// <returns>The string representing the md5 hash of the sourceString</returns>
		/// <param name="sourceString">The source string</param>
		string Sign(string sourceString);
		
		/// <summary>
		/// Check the source string md5 hash agains sign
		/// </summary>
		/// <returns><c>true</c>, if signed correctly, <c>false</c> otherwise.</returns>
		/// <param name="sourceString">Source string.</param>
		/// <param name="sign">Signed token</param>
		bool Check(string sourceString,string sign);

		/// <summary>
		/// Convers a normal string in a md5 hash
		/// </summary>
		/// <returns>The hashed string</returns>
		/// <param name="sourceString">Source string.</param>
		string Md5(string sourceString);
	}
}
