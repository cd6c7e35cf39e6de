/*
 * Holds a fixed set of monster tag strings and checks whether a given string is one of them.
 * IsContains scans the array that GetTags builds, so a new constant counts as a tag only once it
 * is also put in that array.
 */
using UnityEngine;

namespace Puzzle.Model
{
	[System.Serializable]
	public class MonsterTag
	{
		public const string kHorse = "monster_horse";
		public const string kSheep = "monster_sheep";
		public const string kMoose = "monster_moose";
		public const string kBighorn = "monster_bighorn";
		public const string kWhale = "monster_whale";
		public const string kSeahorse = "monster_seahorse";
		public const string kMonkey = "monster_monkey";
		public const string kSloth = "monster_sloth";
		public const string kCoyote = "monster_coyote";
		public const string kEagle = "monster_eagle";
		public const string kMeerkat = "monster_meerkat";
		public const string kGiraffe = "monster_giraffe";
		public const string kYak = "monster_yak";
		public const string kAlpaca = "monster_alpaca";
		public const string kDuck = "monster_duck";
		public const string kWolf = "monster_wolf";
		public const string kTurtle = "monster_turtle";
		/// <summary>
		/// IsContains uses ordinal, case-sensitive equality, so only this exact casing matches and
		/// a lowercase form is rejected.
		/// </summary>
		public const string kCrocodile = "monster_Crocodile";
		public const string kScorpion = "monster_scorpion";
		public const string kRhinoceros = "monster_rhinoceros";
		public const string kLeopard = "monster_leopard";
		public const string kBull = "monster_bull";
		public const string kChicken = "monster_chicken";
		public const string kPig = "monster_pig";
		public const string kBee = "monster_bee";
		public const string kBeetle = "monster_beetle";
		public const string kMantis = "monster_mantis";
		public const string kBeaver = "monster_beaver";
		public const string kNessie = "monster_nessie";
		public const string kSnake = "monster_snake";

		/// <summary>
		/// Set by hand; neither GetTags nor IsContains reads it.
		/// </summary>
		public const int kCountTag = 21;

		public static string[] GetTags()
		{
			// A new array is built on every call, so a caller can change the returned array
			// without affecting later calls.
			string[] tags = new string[]{
				kHorse,
				kSheep,
				kMoose,
				kBighorn,
				kWhale,
				kSeahorse,
				kMonkey,
				kSloth,
				kCoyote,
				kEagle,
				kMeerkat,
				kGiraffe,
				kYak,
				kAlpaca,
				kDuck,
				kWolf,
				kTurtle,
				kCrocodile,
				kScorpion,
				kRhinoceros,
				kLeopard,
				kBull,
				kChicken,
				kPig,
				kBee,
				kBeetle,
				kMantis,
				kBeaver,
				kNessie,
				kSnake,
			};

			return tags;
		}

		/// <summary>
		/// Does a linear scan over a fresh copy of the tags. A null argument returns false, because
		/// Equals on a non-null string returns false for null.
		/// </summary>
		public static bool IsContains(string tag)
		{
			string[] tags = GetTags();
			foreach(var t in tags)
			{
				if(t.Equals(tag))
					return true;
			}

			return false;
		}
	}
}
