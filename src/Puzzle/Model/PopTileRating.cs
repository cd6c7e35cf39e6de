/*
 * Keeps a weight table per tile type that adds up to 100 and draws tile types from it at random.
 * InitInfoRatingForUsingTile must fill info_ first. PopTileTypeForRating then lowers the weight of
 * a colour that just repeated in the caller's history and keeps that history updated. Clone copies
 * another table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Puzzle.Model
{
	using Random = UnityEngine.Random;

	[System.Serializable]
	public class PopTileRating
	{
		public enum Type
		{
			Random,
			Sequence
		}

		public Type type_;
		public List<InfoRating> info_ = new List<InfoRating>();
		public List<MatchThree.eTileType> sequence_ = new List<MatchThree.eTileType>();
		
		/// <summary>
		/// Splits 100 evenly over the non-rescue types, then hands out the integer-division
		/// remainder one point at a time in enum order. Example: three normal types and one rescue
		/// give an average of 33 and a remainder of 1, so the first non-rescue type gets 34. The
		/// method throws DivideByZeroException when no non-rescue type is given.
		/// </summary>
		public void InitInfoRatingForUsingTile(MatchThree.eTileType[] useing_tiles)
		{
			var use_count = useing_tiles.Length;
			//불로 승격될 수 있는 rescue는 distidt_rating 대상에서 제외한다.
			//type_rating에서 rescue에 대한 ratio만 0으로 세팅되어야 한다. 
			for (int i = 0; i < useing_tiles.Length; i++)
			{
				var type = useing_tiles[i];
				if (type == MatchThree.eTileType.kRescue)
					use_count -= 1;
			}
			
			var average_rating = GetAverageForCount(use_count);
			var total_dsitrict = 100 - average_rating * use_count;
			
			info_.Clear();
			for (int i = 0; i < useing_tiles.Length; i++)
			{
				var type = useing_tiles[i];
				info_.Add(new InfoRating(type, type == MatchThree.eTileType.kRescue ? 0 : average_rating));
			}
			info_.Sort(delegate (InfoRating a, InfoRating b) {
				return a.tile_type_.CompareTo(b.tile_type_);
			});

			int index = 0;
			for (int i = 0; i < total_dsitrict; i++)
			{
				if (info_[index].tile_type_ != MatchThree.eTileType.kRescue)
					info_[index].rating_ += 1;
				else
					i -= 1;
				index += 1;
				if(index >= info_.Count)
					index = 0;
			}	
		}
		
		public MatchThree.eTileType PopTileTypeForRating(List<MatchThree.eTileType> lastTileTypes)
		{
			List<InfoRating> tile_ratings = new List<InfoRating>();
			int totalRating = 0;
			// Key is the last type seen twice in a row in the history, and Value is the number of
			// adjacent equal pairs.
			var beforeTypeInfo = GetBeforeSameColorCount(lastTileTypes);
			if (info_.Count > 1
				&& beforeTypeInfo.Key != MatchThree.eTileType.kNone
				&& beforeTypeInfo.Value > 0)
			{
				for (int i = 0; i < info_.Count; i++)
				{
					var data = info_[i];
					if (data.tile_type_ == MatchThree.eTileType.kColorMax)
						continue;
					
					var rating = data.rating_;
					if(data.tile_type_ == beforeTypeInfo.Key)
						rating = beforeTypeInfo.Value == 1 ? (int)(data.rating_* 0.3f) : (int)(data.rating_ * 0.1f);
					tile_ratings.Add(new InfoRating(data.tile_type_, rating));
					totalRating += rating;
				}
			}
			else
			{
				for (int i = 0; i < info_.Count; i++)
				{
					var data = info_[i];
					if (data.tile_type_ == MatchThree.eTileType.kColorMax)
						continue;

					tile_ratings.Add(data);
					totalRating += data.rating_;
				}
			}
			
			var weight = Random.Range(0, totalRating);
			int cumulative = 0;
			for (int i = 0; i < tile_ratings.Count; i++)
			{
				var data = tile_ratings[i];
				// Rescue, kColorMax and zero-weight entries still add to the running sum, but they
				// are never returned.
				cumulative += data.rating_;
				if (data.tile_type_ == MatchThree.eTileType.kRescue
					|| data.tile_type_ == MatchThree.eTileType.kColorMax
					|| data.rating_ == 0)
					continue;

				if (weight <= cumulative)
				{
					// Caps the history at four entries by dropping the oldest before adding the
					// pick.
					if (lastTileTypes.Count > 3)
						lastTileTypes.RemoveAt(0);
					lastTileTypes.Add(data.tile_type_);
					
					return data.tile_type_;
				}
			}
			
			Debug.Log(weight);
			Debug.Log(totalRating);
			Debug.Log(cumulative);
			Debug.Log("타일등장 확률값이 잘못 세팅되있습니다. (1)");
			return PopTileTypeForRating();
		}

		public MatchThree.eTileType PopTileTypeForRating()
		{
			// Assumes info_ sums to 100, as InitInfoRatingForUsingTile makes it; if no entry
			// reaches the weight, kNormal_1 is returned.
			var weight = Random.Range(0, 100);
			int cumulative = 0;
			for (int i = 0; i < info_.Count; i++)
			{
				var data = info_[i];
				cumulative += data.rating_;
				if (data.tile_type_ == MatchThree.eTileType.kRescue
					|| data.tile_type_ == MatchThree.eTileType.kColorMax
					|| data.rating_ == 0)
					continue;
				
				
				if (weight <= cumulative)
				{
					return data.tile_type_;
				}
			}
			
			Debug.Log(weight);
			Debug.Log(cumulative);
			Debug.Log("타일등장 확률값이 잘못 세팅되있습니다. (2)");
			return MatchThree.eTileType.kNormal_1;
		}
		
		private KeyValuePair<MatchThree.eTileType, int> GetBeforeSameColorCount(List<MatchThree.eTileType> beforeTiles)
		{
			int count = 0;
			MatchThree.eTileType type = MatchThree.eTileType.kNone;
			if (beforeTiles.Count < 2)
			{
				return new KeyValuePair<MatchThree.eTileType, int>(type, 0); 
			}
			
			// Pairs are counted anywhere in the list, and a later pair of another type replaces
			// Key while the count keeps rising.
			for (int i = 1; i < beforeTiles.Count; i++)
			{
				if (beforeTiles[i - 1] == beforeTiles[i])
				{
					type = beforeTiles[i];
					count += 1;
				}
			}
			
			return new KeyValuePair<MatchThree.eTileType, int>(type, count);
		}
		
		private int GetRatingTotalSum()
		{
			var sum = 0;
			foreach (var data in info_)
			{
				sum += data.rating_;
			}
			return sum;
		}

		private int GetAverageForCount(int tile_count)
		{
			var AverageRating = 100 / tile_count;
			return AverageRating;
		}
		
		/// <summary>
		/// InitInfoRatingForUsingTile always gives rescue a weight of 0, so this is true only for a
		/// table filled some other way.
		/// </summary>
		public bool ExistRescueTileType()
		{
			foreach (var data in info_)
			{
				if (data.tile_type_ == MatchThree.eTileType.kRescue && data.rating_ > 0)
					return true;
			}
			
			return false;
		}
		
		#region IClonable implements
		/// <summary>
		/// Replaces this object's contents with new InfoRating copies, so a later rating change on
		/// either object doesn't affect the other.
		/// </summary>
		public void Clone(PopTileRating src)
		{
			info_.Clear();
			foreach (var ir in src.info_)
			{
				var cloned_ir = new InfoRating(ir.tile_type_, ir.rating_);
				info_.Add(cloned_ir);
			}
			
			sequence_.Clear();
			for (int i = 0; i < src.sequence_.Count; i++)
			{
				sequence_.Add(src.sequence_[i]);
			}
			
			type_ = src.type_;
		}
		#endregion
		
		
	}
}
