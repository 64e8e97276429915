/*
 * Translates keys through SimpleLocale, falling back to the key itself when it has no text, then
 * fills placeholder tokens by plain string replacement. The params overload pairs alternating
 * arguments into a dictionary; plural picks a key by count and fills "@num"; dateDiff hands the
 * gap's largest whole unit to plural.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Locale
{
	public static string t(string str, params object[] args)
	{
		// An odd count cannot be paired into key/value tokens, so an error text is returned
		// instead.
		if (args.Length % 2 != 0)           {
			Watchdog.Log("Params Error");
			return "Trans_Error";
		}
		if (args.Length < 2)
			return Locale.t(str);
		
		var parameters = new Dictionary<string, string>();
		for (int i = 0; i < args.Length; i++, i++){
			// A repeated key makes Add throw.
			parameters.Add(args[i].ToString(), args[i+1].ToString());
        }
        return Locale.t(str, parameters);
	}
	public static string t(string str)
	{
        return (SimpleLocale.GetString(str).Equals(String.Empty)) ? str : SimpleLocale.GetString(str);
	}
	
	public static string t(string str, Dictionary<string, string> args)
	{
        str = Locale.t(str);
        // Replacements run in dictionary order, so a value containing a later key gets replaced
        // again.
        if (args.Count > 0) foreach (var element in args) str = str.Replace(element.Key, element.Value);
        return str;
    }

    //a és b ido
    public static string dateDiff(DateTime time1, DateTime time2 = default(DateTime))
    {
        time2 = (time2 == default(DateTime)) ? DateTime.UtcNow : time2;
        // A past time1 gives a negative span, e.g. three days ago gives Days -3; plural drops the
        // sign.
        TimeSpan diff = new System.TimeSpan(time1.Ticks - time2.Ticks);

        if (Mathf.Abs(diff.Days) >= 1)
        {
            return Locale.plural(diff.Days, "LABEL_79");
        }
        else if (Mathf.Abs(diff.Hours) >= 1)
        {
            return Locale.plural(diff.Hours, "LABEL_78");
        }
        else
        {
            // Gaps under a minute give 0 minutes.
            return Locale.plural(diff.Minutes, "LABEL_77");
        }
    }

    public static string dateDiff(Int64 time1, long time2 = -1)
    {
        // -1 stands for the current time.
        time2 = (time2 == -1) ? DateTime.UtcNow.Ticks : time2;

        var diff = new System.TimeSpan(time1 - time2);

        if (Mathf.Abs(diff.Days) >= 1)
        {
            return plural(diff.Days, "LABEL_79");
        }
        else if (Mathf.Abs(diff.Hours) >= 1)
        {
            return plural(diff.Hours, "LABEL_78");
        }
        else
        {
            return plural(diff.Minutes, "LABEL_77");
        }
    }

    public static string plural(int x, string key_singular, string key_plural = "")
	{
        // An empty plural key becomes the singular key plus "_1", e.g. "LABEL_79_1".
        key_plural = (key_plural == string.Empty) ? key_singular + "_1" : key_plural;
		x= Mathf.Abs(x);
 		// Only counts above 1 use the plural key, so 0 and 1 both use the singular.
 		string str = (x > 1) ? key_plural : key_singular;
        Dictionary<string, string> data;
        data = new Dictionary<string, string>() {
            {"@num", x.ToString()}
        };
        return Locale.t(str, data);
	}
}
