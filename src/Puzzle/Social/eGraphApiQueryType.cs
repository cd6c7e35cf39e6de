/*
 * Maps each social query kind to a Graph API request path with its field list, held in a
 * Description attribute and read back through reflection.
 */
using System.ComponentModel;
using Puzzle.Global;

namespace Puzzle.Social
{
    public enum eGraphApiQueryType
    {
        [Description("me/?fields=apprequests")]
        kRecvAppRequests    = 0,
        [Description("me/?fields=name,picture,installed")]
        kMyProfile          = 1,
        [Description("me/friends?fields=picture,name")]
        kGameFriendsProfile = 2,
        [Description("me/invitable_friends")]
        kInvitableFriends   = 3
    }
}
