// Stand-in for the Play Games sign-in, leaderboards and achievements: signs in when asked, keeps each report and answers true.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
		public static List<(string id, double value)> reports = new List<(string, double)>();
		public static void ReportScore(long score, string board, Action<bool> callback) => Report(board, score, callback);
		public static void ReportProgress(string id, double progress, Action<bool> callback) => Report(id, progress, callback);
		static void Report(string id, double value, Action<bool> callback)
		{
			reports.Add((id, value));
			callback(true);
		}
	}

	public class LocalUser
	{
		public bool authenticated;
		public void Authenticate(Action<bool> callback) => callback(authenticated = true);
	}
}
