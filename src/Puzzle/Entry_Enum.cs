/*
 * Declares the serializable enums of the board model: stage kinds, matched shapes, stage goals,
 * rescue animals, slot attributes and slot types. Several members are aliases that hold another
 * member's value. Such a member compares equal to the member it copies, and Enum.ToString may
 * return either name for that value.
 */
using System;

namespace Puzzle
{
    namespace Model
    {
        [Serializable]
        public enum eStageType
        {
            kTurn           = 0,
            kTimeAttack     = 1,
            kBomb           = 2,
            /// <summary>
            /// Holds 0, the same value as kTurn, so a switch cannot list both names and any test
            /// for kTurn also matches this one.
            /// </summary>
            kNumberRage     = kTurn,
        }
     
        [Serializable]
        public enum eShapeMatchType
        {
            kStraight3      = 0,
            kStraight4      = 1,
            kStraight5      = 2,
            kL              = 3,
            kT              = 4
        }

        [Serializable]
        public enum eStageGoalType
        {
            kTree           = 0,
            kCollectTile    = 1,
            kRemoveCloud    = 2,
            kShapeMatch     = 3,
            kRescue         = 4,
            kBattle         = 5,
            kBossBattle     = 6,
            kDefence        = 7,

            // Other names the game uses for the normal (tree) goal; kNone is no goal at all.
            kNormal         = kTree,
            kCurse          = kTree,
            /// <summary>
            /// This is the only negative goal value. default(eStageGoalType) is 0, which is kTree,
            /// not kNone, so an unset field reads as a tree goal.
            /// </summary>
            kNone           = -1,
        }
        /// <summary>
        /// The attribute applies to eRescueAnimalType below; the blank line between them does not
        /// detach it.
        /// </summary>
        [Serializable]

        public enum eRescueAnimalType
        {
            kType_1 = 0,
            kType_2 = 1,
            kType_3 = 2,
            
            /// <summary>
            /// Counts kType_1 to kType_3, so loops and arrays sized by it cover only those three
            /// values and none of the aliases after it.
            /// </summary>
            kLength = 3,

            // Animal 0 is the squirrel, any other the rabbit (see NewTile.GetTileSpriteName).
            kSquirrel = kType_1,
            kRabbit = kType_2,
        }

        [Serializable]
        public enum eSlotAttr
        {
            kNone                   = 0,
            kAccelerator_I_4_H      = 1,
            kAccelerator_I_4_V      = 2,
            kAccelerator_L_T        = 3,
            kAccelerator_I_5        = 4,
            kCloudGray              = 5,
            kCloudBlack             = 6,
            kIceSmall               = 7,
            kIceBig                 = 8,
            kRock1                  = 9,
            kRock2                  = 10,
            kRock3                  = 11,
            kDarkBreedable          = 12,
            kDarkMovable            = 13,
            kDarkMovableStunned     = 14,
            /// <summary>
            /// Only values 0 to 14 lie below kLength. kArmadillo and the members after it (16 to
            /// 22) lie past it, so anything bounded by kLength leaves them out.
            /// </summary>
            kLength                 = 15,
            kArmadillo              = 16,
            kRock4                  = 17,
            kRock5                  = 18,
            kPortalIn               = 19,
            kPortalOut              = 20,
            kElevator               = 21,
            kChange                 = 22,
        }

        [Serializable]
        public enum eSlotType
        {
            kEmpty                  = 0,
            kRescuePoint            = 1,
            kClose                  = 2,
            kTowerIce               = 3,
            kTowerRainbow           = 4,
            kEntryPoint             = 5,
            kRainbowMushroom        = 6,
            kIceOrb                 = 7,
            kFireOrb                = 8,
            kCrackedFloor           = 9,
            kDarkJumpingEntry       = 10,
        }
    }
}
