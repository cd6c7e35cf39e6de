/*
 * Keeps the game's friend list by joining server friend records with social-platform profiles, and
 * also tracks invited ids and game ids already sent a friend request. All state lives on one
 * instance that the static members reach through Self, so an instance must be constructed first;
 * the most recently constructed one wins. Every static member except ClearMakedFriend dereferences
 * Self without a check. InitFriends rebuilds the dictionary keyed by game id, and the lookups, id
 * lists and picture helpers all read from it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using com.eldaza.ph.gen;

public class NewFriends{
    /// <summary>
    /// Pairs one game friend's id and progress steps with a profile; the name, social id and
    /// picture all come from that profile.
    /// </summary>
    public class Friend{
        NewFBProfile mProfile;
        int mGameID;
        int mEpIndex;
        int mWorldStageIndex;

        // Constructor

        public Friend(FriendP gameFriend, NewFBProfile fbProfile){
            // The id and progress are copied here, so a Friend never sees later server data;
            // InitFriends builds new Friend objects instead.
            mGameID = gameFriend.Id;
            mEpIndex = gameFriend.EpisodeOpenStep;
            mWorldStageIndex = gameFriend.StageStep;
            mProfile = fbProfile;
        }

        // Properties

        public string Name{
            get{
                return (mProfile.Name);
            }
        }
        public string FbId{
            get{
                return (mProfile.ID);
            }
        }
        public int GameId{
            get{
                return(mGameID);
            }
        }
        public int EpisodeNo{
            get{
                return(mEpIndex);
            }
        }
        public int WorldStageNo{
            get{
                return(mWorldStageIndex);
            }
        }
        public string PictureUrl{
            get{
                return (mProfile.PictureUrl);
            }
        }
        public NewFBProfile Profile{
            get{
                return (mProfile);
            }
        }

        // Member functions
        public void GetPIcture(Action<Texture2D> callback, bool overLapping = false){
            mProfile.GetPicture(callback, overLapping);
        }

        public string GetProfileID()
        {
            return (mProfile.ID);
        }
    }

    // 招待済みフレンド一覧
    static NewFriends Self = null;
    /// <summary>
    /// The setter replaces the whole list reference rather than copying the entries.
    /// </summary>
    List<string> mInvitedFriends = new List<string>();
    public static List<string> InvitedFriends{
        get{
            return(Self.mInvitedFriends);
        }
        set{
            Self.mInvitedFriends = value;
        }
    }

    /// <summary>
    /// Game ids already sent a request; Add does no duplicate check, so an id can appear more than
    /// once.
    /// </summary>
    List<int> mMakedFriends = new List<int>();
    Dictionary<int, Friend> mFriends = new Dictionary<int, Friend>();

    public NewFriends()
    {
        Self = this;
    }
    // ゲーム内Friendsリスト
    public static Dictionary<int, Friend> GameFriends{
        get{
            return(Self.mFriends);
        }
        private set{
            Self.mFriends = value;
        }
    }
    // 申請済み
    public static bool IsMakedFriend(int id)
    {
        return (Self.mMakedFriends.Contains(id));
    }
    public static void AddMakedFriend(int id)
    {
        Self.mMakedFriends.Add(id);
    }
    public static void ClearMakedFriend()
    {
        // This is the only static member that tolerates a missing instance.
        if (Self != null)
        {
            Self.mMakedFriends.Clear();
        }
    }

    public static void InitFriends(Dictionary<string, NewFBProfile> fbFriends, List<FriendP> gameFriends){

        // The clear runs before the null check, so null input leaves the friend list empty rather
        // than stale.
        Self.mFriends.Clear(); // ゲーム内情報全削除

        if (fbFriends == null || gameFriends == null) return;

        for (int i = 0; i < gameFriends.Count; i++)
        {
            FriendP friend = gameFriends[i];

            // Records with SocialPlatformId 0 are skipped. The profile is found by the id's
            // decimal string, e.g. 12345 becomes "12345". Game friends without a matching profile
            // are dropped, and a repeated friend.Id makes Dictionary.Add throw.
            if (friend.SocialPlatformId != 0)
            {
                NewFBProfile profile;

                if (fbFriends.TryGetValue(friend.SocialPlatformId.ToString(), out profile))
                {
                    Self.mFriends.Add(friend.Id, new Friend(friend, profile));
                }
            }
        }
    }

    // FBid で検索
    public static Friend GetFriend(string fbId)
    {
        // Linear scan; if several friends share a social id, the first one in dictionary order is
        // returned.
        foreach (KeyValuePair<int, Friend> it in Self.mFriends)
        {
            if (it.Value.FbId == fbId)
            {
                return (it.Value);
            }
        }
        return null;
    }
    // Game ID で検索
    public static Friend GetFriend(int id)
    {
        Friend ret = null;
        Self.mFriends.TryGetValue(id, out ret);
        return (ret);
    }

    // ゲーム内 ID　一覧
    public static List<int> GetFriendsGameIds()
    {
        List<int> friendsGameID = new List<int>();
        foreach (KeyValuePair<int, Friend> it in Self.mFriends)
        {
            friendsGameID.Add(it.Key);
        }
        return (friendsGameID);
    }

    // FBフレンド 一覧
    public static List<string> GetFriendsFbIds()
    {
        List<string> fb_ids = new List<string>();
        foreach (KeyValuePair<int, Friend> it in Self.mFriends)
        {
            fb_ids.Add(it.Value.FbId);
        }
        return (fb_ids);
    }

    public static int FindFriendGameIdForFbId(string fb_id){
        foreach( KeyValuePair<int, Friend> it in Self.mFriends){
            if( it.Value.FbId == fb_id){
                return(it.Value.GameId);
            }
        }
        // 0 means not found, which callers can't tell apart from a real game id of 0.
        return 0;
    }

    public static string GetPIctureUrl(string fbId)
    {
        Friend friend = GetFriend(fbId);
        if (friend != null)
        {
            return (friend.PictureUrl);
        }
        // An empty string is returned when no friend has this social id.
        return (string.Empty);
    }

    public static void GetPIcture(string fbId, Action<Texture2D> callback, bool overLapping = false)
    {
        Friend friend = GetFriend(fbId);

        // When no friend matches, the callback is never invoked, so callers must not wait on it.
        if (friend != null)
        {
            friend.GetPIcture(callback, overLapping);
        }
    }

    // プレーヤー写真
    public static void GetPIcture(int id, Action<Texture2D> callback)
    {
        // Looks the friend up by game id and always passes overLapping as false.
        Friend friend = GetFriend(id);

        if (friend != null)
        {
            friend.GetPIcture(callback);
        }
    }
}
