using System;
using System.Collections.Generic;
using UnityEngine;

#if !_EXCEPT_SHIPPING_

public class ModelResSound_Data : ScriptableObject
{
    [Serializable]
    public class Data
	{
		public int      id_;
		public string	    res_path_;
		public string	    res_name_;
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
