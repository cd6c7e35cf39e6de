/*
 * Wraps an FBProfile as a friend entry, exposing its id, name, picture URL and picture, plus a
 * selected_ flag that callers can set.
 */
using UnityEngine;

namespace Puzzle
{
	namespace Social
	{
		public class SocialFriend 
		{
			private FBProfile fb_profile_ = null;

			/// <summary>
			/// Plain flag owned by callers; nothing in this class reads or changes it.
			/// </summary>
			public bool selected_ = false;

			public SocialFriend()
			{

			}
            public SocialFriend(FBProfile fb_profile)
            {
				fb_profile_ = fb_profile;
            }
			/// <summary>
			/// Builds a fresh profile from id and name only, so picture_url_ keeps FBProfile's
			/// default value.
			/// </summary>
			public SocialFriend( string fb_id, string name )
			{
				fb_profile_ = new FBProfile();
				fb_profile_.id_ = fb_id;
				fb_profile_.name_ = name;
			}

			public SocialFriend( string fb_id, string name, string picture_url )
			{
				fb_profile_ = new FBProfile();
				fb_profile_.id_ = fb_id;
				fb_profile_.name_ = name;
				fb_profile_.picture_url_ = picture_url;
			}

			public string Name 		{			get { return fb_profile_.name_;			}		}
			public string FbId 		{			get { return fb_profile_.id_;			}		}
			public string PicUrl	{			get { return fb_profile_.picture_url_;	}		}

			/// <summary>
			/// Forwards to the wrapped profile, so the picture comes from whatever
			/// FBProfile.GetPicture returns.
			/// </summary>
			public Texture2D	GetPicture() { return fb_profile_.GetPicture();}
		}

	}
}
