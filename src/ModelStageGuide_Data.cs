using System;
using System.Collections.Generic;
using UnityEngine;

#if !_EXCEPT_SHIPPING_

public class ModelStageGuide_Data : ScriptableObject
{
    [Serializable]
    public class Data
	{
		public int      id_;
		public int	    star_1_score_;
		public int	    star_2_score_;
		public int	    star_3_score_;
		public int	    reward_id_;
	}

    public List<Data> datas = new List<Data>();

    public Data Get( int id )
    {
        for ( var i = 0; i < datas.Count; i++ )
        {
            if ( datas[ i ].id_ == id )
            {
                return datas[ i ];
            }
        }
        return null;
    }
}

#endif // !_EXCEPT_SHIPPING_
