/*
 * Maps cumulative attendance day counts to reward table ids. Init builds the map from the daily
 * attendance rows of the event reward guide table, and GetRewardIdForDay reads it, giving 0 for
 * every day until Init runs.
 */
using System.Collections.Generic;
using UnityEngine;

using Puzzle.Global;
using static Puzzle.Model.GameData;

namespace Puzzle
{
    public class DailyRewardPool
    {
        const int kDefaultDayCount = -1;

        // { 누적일수, 보상표아이디 }
        static Dictionary<int, int> pool_ = new Dictionary<int, int>();

        public static void Init()
        {
            // Clearing first lets Init be rerun; two rows with the same count make Add throw
            // ArgumentException.
            pool_.Clear();

            foreach( var data in NewDataManager.EventRewardGuideData.datas )
            {
                if( TableKey.GetEventTypeForEventTableId( data.id_ ) == eEventType.kDailyAttendance )
                {
                    pool_.Add( data.count_, data.reward_id_ );
                }
            }
        }

        public static int GetRewardIdForDay( int day )
        {
            // Day 1 or less gives 0; otherwise an exact day entry wins, then the entry stored
            // under -1, then 0. E.g. with {3: 101, -1: 100}, day 3 gives 101 and day 5 gives 100.
            if (day <= 1) { return 0; }

            if( pool_.ContainsKey( day ) )
            {
                return pool_[ day ];
            }
            else if( pool_.ContainsKey( kDefaultDayCount ) )
            {
                return pool_[ kDefaultDayCount ];
            }
            else
            {
                return 0;
            }
        }
        public DailyRewardPool() { }
    }
}
