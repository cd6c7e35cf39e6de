/*
 * Converts between the six hero color strings, tile types and Global.eHeroType, all in the fixed
 * order red, orange, yellow, green, blue, purple. Lookups by tile type accept both normal and
 * fossil tiles through GetHeroColor, while GetTag(eTileType) accepts only types between kNone and
 * kFossil_1. Invalid input is logged and answered with an empty string, null, kRed or white
 * depending on the method.
 */
using UnityEngine;
using System.Collections.Generic;
using Global = Puzzle.Global;

namespace MatchThree.Heroes
{
	public static class HeroColor
	{
		public const string kRed = "red";
		public const string kOrange = "orange";
		public const string kYellow = "yellow";
		public const string kGreen = "green";
		public const string kBlue = "blue";
		/// <summary>
		/// kViolet's value is "purple", the same tag the hierarchy uses to pick the sixth hero and
		/// gauge.
		/// </summary>
		public const string kViolet = "purple";

		private static Dictionary<string, int> zo = null;

		public static string[] GetTags()
		{
			// A new array is built on each call, so callers may change the result without
			// affecting later calls.
			string[] names = {
				kRed,
				kOrange,
				kYellow,
				kGreen,
				kBlue,
				kViolet
			};
			return names;
		}

		public static string GetTag(int idx)
		{
			string[] names = {
				kRed,
				kOrange,
				kYellow,
				kGreen,
				kBlue,
				kViolet
			};
			// An idx outside 0 to 5 throws IndexOutOfRangeException.
			return names[idx];
		}

		public static string GetTag(eTileType tile_type)
		{
			string[] names = {
				kRed,
				kOrange,
				kYellow,
				kGreen,
				kBlue,
				kViolet
			};

			// Types strictly between kNone and kFossil_1 are indexed by their integer value minus
			// one: a type whose value is 3 reads names[2], yellow.
			if (tile_type > eTileType.kNone && tile_type < eTileType.kFossil_1)
			{
				return names[((int)tile_type) - 1];
			}			
			Debug.LogError("잘못된 타일 타입\n");
			return string.Empty;
		}

		public static bool IsContainsTag(string tag)
		{
			string[] tags = GetTags();
			foreach (string key in tags)
			{
				if (key.Equals(tag))
					return true;
			}
			return false;
		}

		public static string GetHeroColor(eTileType type)
		{
			switch (type)
			{
				case eTileType.kNormal_1:
				case eTileType.kFossil_1:
					return kRed;

				case eTileType.kNormal_2:
				case eTileType.kFossil_2:
					return kOrange;

				case eTileType.kNormal_3:
				case eTileType.kFossil_3:
					return kYellow;

				case eTileType.kNormal_4:
				case eTileType.kFossil_4:
					return kGreen;

				case eTileType.kNormal_5:
				case eTileType.kFossil_5:
					return kBlue;

				case eTileType.kNormal_6:
				case eTileType.kFossil_6:
					return kViolet;
			}

			Debug.Log("You Have Wrong HeroType. (" + type + ") \n");
			return null;
		}

		public static string GetHeroColor(this Global.eHeroType type)
		{
			switch (type)
			{
				case Global.eHeroType.kRed:
					return kRed;

				case Global.eHeroType.kOrange:
					return kOrange;

				case Global.eHeroType.kYellow:
					return kYellow;

				case Global.eHeroType.kGreen:
					return kGreen;

				case Global.eHeroType.kBlue:
					return kBlue;

				case Global.eHeroType.kViolet:
					return kViolet;
			}

			Debug.Log("You Have Wrong HeroType. \n");
			return null;
		}

		/// <summary>
		/// Unknown strings, null included, are logged and mapped to kRed rather than rejected.
		/// </summary>
		public static Global.eHeroType ToHeroType(this string color)
		{
			switch (color)
			{
				case kRed:
					return Global.eHeroType.kRed;

				case kOrange:
					return Global.eHeroType.kOrange;

				case kYellow:
					return Global.eHeroType.kYellow;

				case kGreen:
					return Global.eHeroType.kGreen;

				case kBlue:
					return Global.eHeroType.kBlue;

				case kViolet:
					return Global.eHeroType.kViolet;
			}
			Debug.Log("wrong color : " + color);
			return Global.eHeroType.kRed;
		}

		public static Global.eHeroType ToHeroType(eTileType tile_type)
		{
			// A tile with no color yields null here, which the string overload turns into kRed.
			string color = GetHeroColor(tile_type);
			return ToHeroType(color);
		}

		//HeroType에 따른 색상값을 반환하는 함수
		public static Color GetBGColor(Global.eHeroType hero_type)
		{
			switch (hero_type)
			{
				case Global.eHeroType.kRed: return new Color(255.0f / 255.0f, 0, 75.0f / 255.0f);//FF004B

				case Global.eHeroType.kOrange: return new Color(255.0f / 255.0f, 100f / 255.0f, 0);//FF6400		

				case Global.eHeroType.kYellow: return new Color(255.0f / 255.0f, 170.0f / 255.0f, 0);//FFAA00							

				case Global.eHeroType.kGreen: return new Color(95.0f / 255.0f, 200.0f / 255.0f, 0);//5FC800				

				case Global.eHeroType.kBlue: return new Color(0, 135.0f / 255.0f, 255.0f / 255.0f);//0087FF					

				case Global.eHeroType.kViolet: return new Color(170.0f / 255.0f, 50.0f / 255.0f, 255.0f / 255.0f);//AA32FF									
			}
			// Any hero type outside the six listed gets white.
			return Color.white;
		}
	}
}
