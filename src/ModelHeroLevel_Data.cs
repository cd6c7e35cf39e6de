using System;
using System.Collections.Generic;
using UnityEngine;

#if !_EXCEPT_SHIPPING_

public class ModelHeroLevel_Data : ScriptableObject
{
    [Serializable]
    public class Data
	{
		public int      id_;
		public int	    hero_type_;
		public int      level_;
		public int	    skill_type_;
		public int	    skill_level_;
		public string   skill_effect_;
		public int      shield_;
        public int      score_bonus_;
		public int	    required_star_;
		public int	    instant_up_unlock_stage_;
		public int	    instant_up_product_;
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
