using System;
using UnityEngine;

namespace Puzzle.Model
{
    /// <summary>
    /// Uses the same defaults as other monsters, except for hp 500 and an extra dark attack
    /// setting.
    /// </summary>
    [Serializable]
    public class InfoBoss : InfoMonsterNewType
    {
        public InfoDarkAttackNewType dark_attack_;
		
        public InfoBoss() : base()
        {
            // 몬스터 이름
            name_ = "monster_horse";
            // 몬스터 최대 체력
            hp_for_curse_ = 500;
            // 몬스터 공격턴(몇턴마다 공격하는지)
            cool_time_for_attack_ = 5;
            // 몬스터 첫 공격턴
            first_attack_cool_time_[0] = 3;
            first_attack_cool_time_[1] = 6;
            // 다크 공격 정보
            dark_attack_ = new InfoDarkAttackNewType();
        }
    }
}
