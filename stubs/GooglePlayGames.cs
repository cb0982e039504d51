// Stand-in for the Play Games plug-in (a sign-in service, not rebuilt): Activate makes it the
// Social platform; it signs the player in and keeps what is reported, as the local platform does.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() => this;
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
	{
		public static bool DebugLogEnabled;
		static BasicApi.PlayGamesClientConfiguration configuration;
		protected override string Name => "Play Games";

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) => configuration = config;
		public static void Activate() => UnityEngine.Social.Active = new PlayGamesPlatform();
	}
}
