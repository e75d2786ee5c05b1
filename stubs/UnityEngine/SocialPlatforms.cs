// Stand-in for the UnityEngine.SocialPlatforms namespace, which RankingPopup imports but does not use.
namespace UnityEngine.SocialPlatforms
{
	internal static class SocialPlatformsNamespace
	{
	}
}
