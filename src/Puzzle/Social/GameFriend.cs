/*
 * Represents one friend in the social lists, pairing their game id and stage progress with an
 * FBProfile that supplies name, id and picture. A friend is built either from a FriendP message
 * plus an existing profile, or from raw values with a new profile that holds only the id and name.
 */
using com.eldaza.ph.gen;
using UnityEngine;
using Puzzle.Model;

namespace Puzzle.Social
{
	public class GameFriend
	{
		private FBProfile fb_profile_;
        private int game_id_;
		private short ep_no_;
		private short world_stage_no_;

		public bool selected_;

        public GameFriend(FriendP game_friend, FBProfile fb_profile)
        {
            game_id_ = game_friend.Id;
            ep_no_ = game_friend.EpisodeOpenStep;
            world_stage_no_ = game_friend.StageStep;
            fb_profile_ = fb_profile;
        }

        public GameFriend(int game_id, short ep_no, short world_stage_no, string fb_id, string name)
		{
			game_id_ = game_id;
			ep_no_ = ep_no;
			world_stage_no_ = world_stage_no;
			fb_profile_ = new FBProfile();
            fb_profile_.id_ = fb_id;
            fb_profile_.name_ = name;
        }

	    /// <summary>
	    /// Every profile property reads through fb_profile_, so the first constructor needs a
	    /// non-null profile.
	    /// </summary>
	    public string Name { get { return fb_profile_.name_; } }
		public string FbId { get { return fb_profile_.id_; } }
		public Texture2D PIcture { get { return fb_profile_.GetPicture(); } }
        public int GameId { get { return game_id_; } }
		public short EpisodeNo { get { return ep_no_; } }
		public short WorldStageNo { get { return world_stage_no_; } }
		public string PictureUrl 
        { 
            get 
            {
                return fb_profile_.picture_url_;    
            } 

        }

	}
}
