namespace com.eldaza.ph.gen
{
	/**
     * An object to save the result of game.
     */
	[System.Serializable]
	public class GameResultP : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		private int _score;
		private sbyte _star;
		private System.Collections.Generic.List<int> _rewardIds;

		/**
		* total score.
		*/
		public int Score
		{
			get
			{
				return _score;
			}
			set
			{
				__isset.score = true;
				this._score = value;
			}
		}
		
		/**
		* Star rank
		* 
		* 0: none, 1: one star, 2: two star, 3: three star
		*/
		public sbyte Star
		{
			get
			{
				return _star;
			}
			set
			{
				__isset.star = true;
				this._star = value;
			}
		}
		
		public System.Collections.Generic.List<int> RewardIds
		{
			get
			{
				return _rewardIds;
			}
			set
			{
				__isset.rewardIds = true;
				this._rewardIds = value;
			}
		}
		

		public Isset __isset;
		#if !SILVERLIGHT
		[System.Serializable]
		#endif
		public struct Isset {
			public bool score;
			public bool star;
			public bool rewardIds;
		}

		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Score = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Star = iprot.ReadByte();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								RewardIds = new System.Collections.Generic.List<int>();
								Thrift.Protocol.TList _list16 = iprot.ReadListBegin();
								for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
								{
									int _elem18;
									_elem18 = iprot.ReadI32();
									RewardIds.Add(_elem18);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GameResultP");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.score) {
				field.Name = "score";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Score);
				oprot.WriteFieldEnd();
			}
			if (__isset.star) {
				field.Name = "star";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Star);
				oprot.WriteFieldEnd();
			}
			if (RewardIds != null && __isset.rewardIds) {
				field.Name = "rewardIds";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, RewardIds.Count));
					foreach (int _iter19 in RewardIds)
					{
						oprot.WriteI32(_iter19);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("GameResultP(");
			bool __first = true;
			if (__isset.score) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Score: ");
				__sb.Append(Score);
			}
			if (__isset.star) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Star: ");
				__sb.Append(Star);
			}
			if (RewardIds != null && __isset.rewardIds) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RewardIds: ");
				__sb.Append(RewardIds);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
