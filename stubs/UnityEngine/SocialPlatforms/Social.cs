// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: GameManager imports it and uses
// nothing from it, so it holds only the time scope a leaderboard query names.
namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today, Week, AllTime }
}
