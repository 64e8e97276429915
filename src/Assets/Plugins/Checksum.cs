public static class Checksum {
	/// <summary>Request hash that API adds to each call: MD5 of the request path and query followed by the key.</summary>
	public static string GetHash(string data, string key) {
		return Encryption.MD5(data + key);
	}
}
