namespace GooglePlayGames.BasicApi.Multiplayer
{
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Represents a Player's profile.
    /// </summary>
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GooglePlayGames.BasicApi.Multiplayer.Player"/> indirect instance.
        /// This constructor should not be used by clients.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="avatarUrl">Avatar URL.</param>
        internal Player(string displayName, string playerId, string avatarUrl)
            : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
