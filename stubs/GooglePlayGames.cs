// Stand-in for Google Play Games (GooglePlayGames): the platform activates at once; nobody signs in.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        /// <summary>
        /// Unlike the real platform, this Activate does not set Social.Active; it only logs.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Debug.Log("Play Games: platform activated");
            return instance ?? (instance = new PlayGamesPlatform());
        }
    }
}
