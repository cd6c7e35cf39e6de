using System;
using System.Collections.Generic;
using UnityEngine;

#if !_EXCEPT_SHIPPING_

public class ModelNewScript_Data : ScriptableObject
{
    [Serializable]
    public class Data
	{
		public int      id_;
		public string	    ko_;
		public string	    en_;
		public string	    in_;
		public string	    zh_b_;
		public string	    fr_;
		public string	    de_;
		public string	    ja_;
		public string	    vi_;
		public string	    es_;
		public string	    it_;
		public string	    pt_;
		public string	    ru_;
		public string	    th_;
		public string	    zh_;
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
