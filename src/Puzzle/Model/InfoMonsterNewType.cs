using System;
using UnityEngine;

/// <summary>
/// 몬스터의 데이타 타입을 변경한다.
/// 기존 보스몬스터를 제외한 모든 몬스터들을 타입 변경작업 처리.
/// </summary>

namespace Puzzle.Model
{
    [Serializable]
    public class InfoMonsterNewType
    {
        // 몬스터 이름
        public string name_;
        // 몬스터 최대 체력
        public int hp_for_curse_;
        // 몬스터 공격턴(몇턴마다 공격하는지)
        public int cool_time_for_attack_;
        // 몬스터 첫 공격턴
        public int[] first_attack_cool_time_ = new int[2];

        public InfoMonsterNewType()
        {
            // 몬스터 이름
            name_ = "monster_horse";
            // 몬스터 최대 체력
            hp_for_curse_ = 200;
            // 몬스터 공격턴(몇턴마다 공격하는지)
            cool_time_for_attack_ = 5;
            // 몬스터 첫 공격턴
            first_attack_cool_time_[0] = 3;
            first_attack_cool_time_[1] = 6;
        }

        /// <summary>
        /// Equal or reversed bounds return the first value. Otherwise the int overload of
        /// Random.Range excludes the upper bound, so 3 and 6 give 3, 4 or 5.
        /// </summary>
        public int GetFirstAttackCoolTime()
        {
            if (first_attack_cool_time_[0] == first_attack_cool_time_[1])
                return first_attack_cool_time_[0];

            if (first_attack_cool_time_[0] > first_attack_cool_time_[1])
                return first_attack_cool_time_[0];

            return UnityEngine.Random.Range(first_attack_cool_time_[0], first_attack_cool_time_[1]);
        }
    }
}
