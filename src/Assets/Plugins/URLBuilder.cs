using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public static class URLBuilder {
	/// <summary>"key=value&amp;…" with escaped keys and values, led by "?" when withQuestionMark; empty for no params.</summary>
	public static string BuildQuery(Dictionary<string, object> param, bool withQuestionMark) {
		StringBuilder query = new StringBuilder();
		foreach (KeyValuePair<string, object> pair in param) {
			query.Append(query.Length == 0 ? (withQuestionMark ? "?" : string.Empty) : "&");
			query.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture) ?? string.Empty));
		}
		return query.ToString();
	}
}
