// Engine stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms.IAchievement: no platform UI exists.
namespace UnityEngine {
	public static class Social {
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }
	}
}
namespace UnityEngine.SocialPlatforms {
	public interface IAchievement { }
}
