/*
 * Plain data records for received social messages. RequestNode holds a request's ids, text, data
 * and its app, sender and recipient, while GiftCrystal holds a gift's sender, amount and reward
 * ids.
 */
using UnityEngine;

namespace Puzzle.Social
{
	public class RequestNode : IReceptionMessage
	{
		public class App 
		{
			public string 	name_;
			public string 	namespace_;
			public string 	id_;
		}
		
		public class User 
		{
			public string 	id_;
			public string 	name_;
		}

		public string 	created_time_ = null;
		public string 	data_ = null;
		public string 	message_ = null;
		public string	id_ = null;

		public string 	in_game_msg_ = null;
		public int 		user_id_;
		public App 		application_ = new App();
		public User 	from_ = new User();
		public User 	to_ = new User();

		/// <summary>
		/// Gives a one-line summary of only the request id, the sender id, user_id_ and data_.
		/// </summary>
		override public string ToString()
		{
			return string.Format("id_:{0}, from:{1}, user_id_:{2}, data_:{3}", id_, from_.id_, user_id_, data_);
		}
	}
	
	public class GiftCrystal : IReceptionMessage
	{
		public int gift_id_;
		public int sender_id_;
		public short amount_;

		// reward
		public int _rewardId;
		public int _productId;
		public int _scriptId;
	}
}
