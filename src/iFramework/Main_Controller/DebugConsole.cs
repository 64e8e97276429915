/*
 * Keeps the last maxLines log messages in a queue and rebuilds myLog from them, newest first, on
 * each HandleLog call; exception entries also carry their stack trace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
	public static string myLog;
	private static Queue myLogQueue = new Queue();

	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		string logEntry = string.Empty;

		output = logString;
		stack = stackTrace;

		if (type == LogType.Exception)
		{
			logEntry = output + "\n\t" + stackTrace + "\n";
		}
		else
		{
			logEntry = output + "\n";
		}

		myLogQueue.Enqueue(logEntry);

		while (myLogQueue.Count > maxLines)
		{
			myLogQueue.Dequeue();
		}

		myLog = string.Empty;
		foreach (string entry in myLogQueue)
		{
			// Prepending reverses queue order: with queued entries A, B, C, myLog reads C, B, A.
			myLog = entry + myLog;
		}
	}

	private Vector2 scrollPos;
	public string output = string.Empty;
	public string stack = string.Empty;
	public int maxLines = 5;
}
