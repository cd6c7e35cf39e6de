using System;
using System.Collections.Generic;
using UnityEngine;

#if !_EXCEPT_SHIPPING_

public class ModelRequest_Data : ScriptableObject
{
    [Serializable]
    public class Data
	{
		public int      id_;
		public int	    inGame_Message_sid_;
		public int	    fb_title_sid_;
		public int	    fb_message_sid_;
		public int	    is_cool_time_;
		public int	    return_request_;
		public string	    dev_object_id_;
		public string	    test_object_id_;
		public string	    guest_object_id_;
		public string	    live_object_id_;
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
