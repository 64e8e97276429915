using System;
using System.Text;

public static class Encryption {
	/// <summary>Lower-case hex MD5 of the UTF-8 text.</summary>
	public static string MD5(string text) {
		using (var md5 = System.Security.Cryptography.MD5.Create()) {
			return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty).ToLower();
		}
	}
}
