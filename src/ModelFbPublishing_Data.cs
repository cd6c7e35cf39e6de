using System;
using System.Collections.Generic;
using UnityEngine;

#if !_EXCEPT_SHIPPING_

public class ModelFbPublishing_Data : ScriptableObject
{
    [Serializable]
    public class Data
	{
		public int      id_;
		public int	    publishing_type_;
        public int      target_type_;
		public string	    action_type_;
		public string	    object_type_;
		public int	    title_sid_;
		public int	    contents_sid_;
		public string	    thumbnail_;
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
