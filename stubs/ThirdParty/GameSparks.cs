// Stand-in for the GameSparks game server (cloud player accounts with their coins and rank, social
// links and leaderboards, through the game's GameSparksCloudManager): offline, so every request
// fails, unless the host (a test, the example) brings it online (BringOnlineForTest) with players
// it then holds in memory. Answers come at once, through the callback, before the call returns.
using System;
using System.Collections.Generic;
using System.Linq;

public static class CloudConstants
{
    public enum SocialPlatform { FACEBOOK }

    public enum LinkResult { OK, SWITCH_REQUIRED, FAILED }
}

public class GameSparksCloudManager
{
    /// <summary>A player account held by the server.</summary>
    public class Player
    {
        public string id;
        /// <summary>The name the server made up when the device first signed in.</summary>
        public string generatedName;
        public string displayName;
        public int rank;
        public int coins;
        public int photoId;
        /// <summary>The Facebook user id this account is linked to, or null.</summary>
        public string facebookId;
        /// <summary>The best score posted; players with none (0) are left out of the leaderboards.</summary>
        public long score;
    }

    /// <summary>A leaderboard row, best first; rank counts from 1.</summary>
    public class LeaderboardEntry
    {
        public int rank;
        public string name;
        public long score;
        public int photoId;
        public string socialId;
        /// <summary>True on the row of this device's player.</summary>
        public bool isPlayer;
    }

    private static GameSparksCloudManager instance;

    public static GameSparksCloudManager Instance
    {
        get { return instance ?? (instance = new GameSparksCloudManager()); }
    }

    private readonly List<Player> players = new List<Player>();
    // This device's player; null while offline.
    private Player current;

    /// <summary>
    /// For the host (a test, the example): brings the server online, holding these players, with
    /// this device signed in as devicePlayer. The host keeps the objects and sees every change made
    /// to them.
    /// </summary>
    public static void BringOnlineForTest(Player devicePlayer, params Player[] otherPlayers)
    {
        Instance.players.Clear();
        Instance.players.Add(devicePlayer);
        Instance.players.AddRange(otherPlayers);
        Instance.current = devicePlayer;
    }

    /// <summary>FOR TESTS ONLY: back to the default: offline, holding no one.</summary>
    public static void TakeOfflineForTest()
    {
        Instance.players.Clear();
        Instance.current = null;
    }

    public bool IsConnected()
    {
        return current != null;
    }

    /// <summary>The server-made name of this device's player; empty while offline.</summary>
    public string GetGeneratedPlayerName()
    {
        return current != null && current.generatedName != null ? current.generatedName : string.Empty;
    }

    /// <summary>Renames this device's player; lost while offline.</summary>
    public void SetUserDisplayName(string name)
    {
        if (current != null) {
            current.displayName = name;
        }
    }

    /// <summary>
    /// Links this device's player to the social account the token signs in. When another player
    /// already holds that link, the answer is SWITCH_REQUIRED with that player's id, displayName,
    /// rank, coins and photoId, unless switchIfNeeded: then this device becomes that player. OK
    /// comes with the linked player's data; FAILED (no data) when offline or the token is not valid.
    /// </summary>
    public void LinkToSocial(CloudConstants.SocialPlatform platform, string token, bool switchIfNeeded, Action<CloudConstants.LinkResult, IDictionary<string, object>> callback)
    {
        string socialId = SocialIdOf(platform, token);
        if (current == null || socialId == null) {
            callback(CloudConstants.LinkResult.FAILED, null);
            return;
        }
        Player owner = players.Find(p => p.facebookId == socialId);
        if (owner != null && owner != current) {
            if (!switchIfNeeded) {
                callback(CloudConstants.LinkResult.SWITCH_REQUIRED, Describe(owner));
                return;
            }
            current = owner;
        }
        current.facebookId = socialId;
        callback(CloudConstants.LinkResult.OK, Describe(current));
    }

    /// <summary>
    /// Moves the social link from player playerId (the one SWITCH_REQUIRED named) to this device's
    /// player; FAILED when offline, the token is not valid or that player does not hold the link.
    /// </summary>
    public void ForceLinkToSocial(CloudConstants.SocialPlatform platform, string token, string playerId, Action<CloudConstants.LinkResult, IDictionary<string, object>> callback)
    {
        string socialId = SocialIdOf(platform, token);
        Player owner = players.Find(p => p.id == playerId);
        if (current == null || socialId == null || owner == null || owner.facebookId != socialId) {
            callback(CloudConstants.LinkResult.FAILED, null);
            return;
        }
        owner.facebookId = null;
        current.facebookId = socialId;
        callback(CloudConstants.LinkResult.OK, Describe(current));
    }

    /// <summary>Removes this device's player's social link; false while offline.</summary>
    public void UnlinkFromSocial(CloudConstants.SocialPlatform platform, Action<bool> callback)
    {
        if (current == null) {
            callback(false);
            return;
        }
        current.facebookId = null;
        callback(true);
    }

    /// <summary>Records a score for this device's player, who keeps the best; lost while offline.</summary>
    public void PostScore(long score)
    {
        if (current != null && score > current.score) {
            current.score = score;
        }
    }

    /// <summary>The id, displayName, rank, coins and photoId of this device's player; null while offline.</summary>
    public void GetPlayerData(Action<IDictionary<string, object>> callback)
    {
        callback(current != null ? Describe(current) : null);
    }

    /// <summary>Keeps this device's player's coins and rank; lost while offline.</summary>
    public void SaveProgress(int coins, int rank)
    {
        if (current != null) {
            current.coins = coins;
            current.rank = rank;
        }
    }

    /// <summary>
    /// The leaderboard of this device's player and its friends (every player linked to a social
    /// account); null when offline or when this device's player has no social link.
    /// </summary>
    public void RequestSocialLeaderboard(Action<List<LeaderboardEntry>> callback)
    {
        if (current == null || current.facebookId == null) {
            callback(null);
            return;
        }
        callback(Leaderboard(players.FindAll(p => p.facebookId != null)));
    }

    /// <summary>The leaderboard of every player; null when offline.</summary>
    public void RequestGlobalLeaderboard(Action<List<LeaderboardEntry>> callback)
    {
        if (current == null) {
            callback(null);
            return;
        }
        callback(Leaderboard(players));
    }

    private List<LeaderboardEntry> Leaderboard(List<Player> candidates)
    {
        // A stable sort, so equal scores keep the order the players are held in.
        List<Player> ranked = candidates.Where(p => p.score > 0).OrderByDescending(p => p.score).ToList();
        List<LeaderboardEntry> rows = new List<LeaderboardEntry>();
        for (int i = 0; i < ranked.Count; i++) {
            Player p = ranked[i];
            rows.Add(new LeaderboardEntry {
                rank = i + 1,
                name = p.displayName ?? p.generatedName,
                score = p.score,
                photoId = p.photoId,
                socialId = p.facebookId,
                isPlayer = p == current
            });
        }
        return rows;
    }

    /// <summary>
    /// The social id a token signs in, as the social network would tell the server: Facebook (the
    /// only platform) knows the token of the session open in the FacebookManager stand-in.
    /// </summary>
    private static string SocialIdOf(CloudConstants.SocialPlatform platform, string token)
    {
        FacebookManager facebook = FacebookManager.Instance;
        return token != null && token == facebook.GetCurrentAccessToken() ? facebook.GetUserId() : null;
    }

    private static IDictionary<string, object> Describe(Player player)
    {
        return new Dictionary<string, object> {
            { "id", player.id },
            { "displayName", player.displayName },
            { "rank", player.rank },
            { "coins", player.coins },
            { "photoId", player.photoId }
        };
    }
}
