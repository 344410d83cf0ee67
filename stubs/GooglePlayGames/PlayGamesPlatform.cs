// Stand-in for the Google Play Games plug-in: no sign-in service here. Sign-in succeeds unless a test
// sets RechazarIngreso; the leaderboard and achievements screens print a line.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {

		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

		public static bool RechazarIngreso;

		public static void Activate() { Social.Active = Instance; }

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback) {
			Console.WriteLine(RechazarIngreso ? "play games: sign-in refused" : "play games: signed in");
			callback(!RechazarIngreso);
		}

		public void SignOut() { Console.WriteLine("play games: signed out"); }

		public void ShowAchievementsUI() { Console.WriteLine("play games: achievements shown"); }

		public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("play games: leaderboard " + leaderboardId + " shown"); }
	}
}
