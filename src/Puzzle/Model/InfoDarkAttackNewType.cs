using Puzzle.Global;
using System;
using UnityEngine;

namespace Puzzle.Model
{
    [Serializable]
    public class InfoDarkAttackNewType
    {
		public bool is_enable_;
		// 다크 공격 타입
        public eDarkAttackType type_;
        // 다크 공격 쿨타임
        public int cool_time_;
        // 다크 공격 처음 쿨타임
        public int[] first_cool_time_ = new int[2];
		public int bullet_count_;

        public InfoDarkAttackNewType()
        {
            is_enable_ = false;
			// 다크 공격 쿨타임
            cool_time_ = 5;
            // 다크 공격 타입
            type_ = eDarkAttackType.kBreedable;
            // 다크 공격 처음 쿨타임
			first_cool_time_ = new int[2];
            first_cool_time_[0] = 3;
            first_cool_time_[1] = 3;
			bullet_count_ = 0;
        }

        /// <summary>
        /// Same rules as the monster's first attack: equal or reversed bounds return the first
        /// value, otherwise the upper bound is excluded.
        /// </summary>
        public int GetFirstCoolTime()
        {
            if (first_cool_time_[0] == first_cool_time_[1])
                return first_cool_time_[0];

            if (first_cool_time_[0] > first_cool_time_[1])
                return first_cool_time_[0];

            return UnityEngine.Random.Range(first_cool_time_[0], first_cool_time_[1]);
        }
    }
}
