/*
 * Declares the board enums for direction, tile attribute, match removal count and tile type, with
 * explicit values fixing most members' numbers.
 */
using System;
using UnityEngine;

namespace MatchThree
{
    /// <summary>
    /// Horizontal sits in the ones digit (1 left, 2 right) and vertical in the tens digit (10 top,
    /// 20 bottom), so each diagonal is the sum of its parts, e.g. kBottomRight 22 = kBottom 20 +
    /// kRight 2.
    /// </summary>
    public enum eDir
    {
        kNone		= 0,
        kLeft		= 1,
        kTop		= 10,
        kRight		= 2,
        kBottom		= 20,
        kBottomRight = 22,
        kBottomLeft = 21,
        kTopRigth	= 12,
        kTopLeft	= 11,
    }
    public enum eTileAttr
    {
        kNone		= 0,
        kBomb		= 1,
        kRope		= 2,
        kMystery	= 3,
        kRainbowTile = 4,
    }

    public enum eRemoveCountForMatch
    {
        kMatch_normal_3		= 3,
        kMatch_normal_4		= 4,
        kMatch_normal_5		= 5,
        kMatch_normal_multiple = 6,
    }

    /// <summary>
    /// kNormal_1 to kNormal_6 are 1 to 6, and the fossil types follow as 7 to 12.
    /// </summary>
    [Serializable]
    public enum eTileType
    {
        kNone			=  0,
        kNormal_1		=  1,
        kNormal_2		=  2,
        kNormal_3		=  3,
        kNormal_4		=  4,
        kNormal_5		=  5,
        kNormal_6		=  6,
        kFossil_1       =  7,
        kFossil_2       =  8,
        kFossil_3       =  9,
        kFossil_4		= 10,
        kFossil_5		= 11,
        kFossil_6		= 12,
        kRescue			= 13,
        kColorMax		= 14,
        kFallenLeaves	= 15,
        kMagicalPowder	= 16,
        kSieg           = 17,
        kDarkJumping    = 18,
        kEmpty          = 19,
        kRect           = 20,
        // The fossil (stone) tiles as one range.
        kStone_P        = kFossil_1,
        /// <summary>
        /// kStone_P and kStone_B are aliases for 7 and 12, so a value v with kStone_P &lt;= v &lt;=
        /// kStone_B covers all six fossil types.
        /// </summary>
        kStone_B        = kFossil_6,
    }
}
