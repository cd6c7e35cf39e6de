using Puzzle.Global;
using Puzzle.Model;

namespace Puzzle
{
	/// <summary>
	/// Looks up hero level rows (ModelHeroLevel_Data) by hero and level, and what a level's
	/// skill_effect_ means: the skill values, or the skill's target area (ModelHeroSkillTaget_Data).
	/// </summary>
	public class HeroLevelDataManager
	{
		public static ModelHeroLevel_Data.Data Get(eHeroType hero_type, int level)
		{
			var datas = NewDataManager.HeroLevelData.datas;
			for (int i = 0; i < datas.Count; i++)
			{
				if (datas[i].hero_type_ == (int)hero_type && datas[i].level_ == level)
					return datas[i];
			}
			return null;
		}

		public static ModelProduct_Data.Data GetProduct(int product_id)
		{
			return GameData.TableData.GetProduct(product_id);
		}

		// skill_effect_ holds one value or several separated by '`', e.g. "3`5".
		public static int[] GetSkillEff(eHeroType hero_type, int level)
		{
			ModelHeroLevel_Data.Data data = Get(hero_type, level);
			string[] values = data.skill_effect_.Split(new char[] { '`' });
			int[] result = new int[values.Length];
			for (int i = 0; i < values.Length; i++)
				result[i] = int.Parse(values[i].Trim());
			return result;
		}

		// The target row is the one of the same hero whose skill_effect_ is the level's first skill
		// value. Its target_ lists the cells row by row, '1' for a target cell and '0' for none
		// (other characters are separators), target_height_ rows of target_width_ cells.
		public static bool[][] GetHeroSkillTarget(eHeroType hero_type, int level)
		{
			int effect = GetSkillEff(hero_type, level)[0];
			var datas = NewDataManager.HeroSkillTagetData.datas;
			for (int i = 0; i < datas.Count; i++)
			{
				ModelHeroSkillTaget_Data.Data data = datas[i];
				if (data.hero_type_ != (int)hero_type || data.skill_effect_ != effect)
					continue;

				bool[][] area = new bool[data.target_height_][];
				int n = 0;
				for (int y = 0; y < data.target_height_; y++)
				{
					area[y] = new bool[data.target_width_];
					for (int x = 0; x < data.target_width_; x++)
					{
						while (n < data.target_.Length && data.target_[n] != '0' && data.target_[n] != '1')
							n++;
						area[y][x] = n < data.target_.Length && data.target_[n++] == '1';
					}
				}
				return area;
			}
			return null;
		}
	}
}
