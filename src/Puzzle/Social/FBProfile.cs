/*
 * Holds a profile's picture URL, name, ID and cached texture; GetPicture starts a download
 * whenever no texture is cached.
 */
namespace Puzzle.Social
{
	using UnityEngine;

	public class FBProfile
	{
		public string picture_url_ = null;
		public string name_ = null;
		public string id_ = null;
		public Texture2D tex_ = null;

		public FBProfile() { }

		public Texture2D GetPicture()
		{
			if (tex_ == null)
			{
				TextureDownloader.Get(picture_url_, (tex) =>
				{
					tex_ = tex;
				});
			}

			return tex_;
		}
	}
}
