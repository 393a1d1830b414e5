// Stand-in for the on-screen debug console plug-in: its lines go to the log.
using UnityEngine;

public static class DebugConsole
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
