namespace com.eldaza.ph.gen
{
	[System.Serializable]
	public class GameModeStateP : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		private int _id;
		private GameState _state;
		private short _stageNo;
		private System.Collections.Generic.List<HeroType> _heroes;
		private int _score;
		private short _playTime;
		private sbyte _star;
		private System.Collections.Generic.List<RemoveTile> _removeTiles;
		private System.Collections.Generic.List<TileType> _bombRemoveTiles;
		private int _remainingTurn;
		private int _remainingTime;
		private int _remainingSkill;
		private sbyte _siegBlessing;

		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				__isset.id = true;
				this._id = value;
			}
		}
		
		/**
		* enum about game state
		* 
		* @see GameState
		*/
		public GameState State
		{
			get
			{
				return _state;
			}
			set
			{
				__isset.state = true;
				this._state = value;
			}
		}
		
		/**
		* Stage evel when you start game
		*/
		public short StageNo
		{
			get
			{
				return _stageNo;
			}
			set
			{
				__isset.stageNo = true;
				this._stageNo = value;
			}
		}
		
		public System.Collections.Generic.List<HeroType> Heroes
		{
			get
			{
				return _heroes;
			}
			set
			{
				__isset.heroes = true;
				this._heroes = value;
			}
		}
		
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
		* play game time, seconds
		*/
		public short PlayTime
		{
			get
			{
				return _playTime;
			}
			set
			{
				__isset.playTime = true;
				this._playTime = value;
			}
		}
		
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
		
		public System.Collections.Generic.List<RemoveTile> RemoveTiles
		{
			get
			{
				return _removeTiles;
			}
			set
			{
				__isset.removeTiles = true;
				this._removeTiles = value;
			}
		}
		
		public System.Collections.Generic.List<TileType> BombRemoveTiles
		{
			get
			{
				return _bombRemoveTiles;
			}
			set
			{
				__isset.bombRemoveTiles = true;
				this._bombRemoveTiles = value;
			}
		}
		
		public int RemainingTurn
		{
			get
			{
				return _remainingTurn;
			}
			set
			{
				__isset.remainingTurn = true;
				this._remainingTurn = value;
			}
		}
		
		public int RemainingTime
		{
			get
			{
				return _remainingTime;
			}
			set
			{
				__isset.remainingTime = true;
				this._remainingTime = value;
			}
		}
		
		public int RemainingSkill
		{
			get
			{
				return _remainingSkill;
			}
			set
			{
				__isset.remainingSkill = true;
				this._remainingSkill = value;
			}
		}
		
		public sbyte SiegBlessing
		{
			get
			{
				return _siegBlessing;
			}
			set
			{
				__isset.siegBlessing = true;
				this._siegBlessing = value;
			}
		}
		

		public Isset __isset;
		#if !SILVERLIGHT
		[System.Serializable]
		#endif
		public struct Isset {
			public bool id;
			public bool state;
			public bool stageNo;
			public bool heroes;
			public bool score;
			public bool playTime;
			public bool star;
			public bool removeTiles;
			public bool bombRemoveTiles;
			public bool remainingTurn;
			public bool remainingTime;
			public bool remainingSkill;
			public bool siegBlessing;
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
							Id = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							State = (GameState)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I16) {
							StageNo = iprot.ReadI16();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								Heroes = new System.Collections.Generic.List<HeroType>();
								Thrift.Protocol.TList _list36 = iprot.ReadListBegin();
								for( int _i37 = 0; _i37 < _list36.Count; ++_i37)
								{
									HeroType _elem38;
									_elem38 = (HeroType)iprot.ReadI32();
									Heroes.Add(_elem38);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == Thrift.Protocol.TType.I32) {
							Score = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == Thrift.Protocol.TType.I16) {
							PlayTime = iprot.ReadI16();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							Star = iprot.ReadByte();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								RemoveTiles = new System.Collections.Generic.List<RemoveTile>();
								Thrift.Protocol.TList _list39 = iprot.ReadListBegin();
								for( int _i40 = 0; _i40 < _list39.Count; ++_i40)
								{
									RemoveTile _elem41;
									_elem41 = new RemoveTile();
									_elem41.Read(iprot);
									RemoveTiles.Add(_elem41);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 9:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								BombRemoveTiles = new System.Collections.Generic.List<TileType>();
								Thrift.Protocol.TList _list42 = iprot.ReadListBegin();
								for( int _i43 = 0; _i43 < _list42.Count; ++_i43)
								{
									TileType _elem44;
									_elem44 = (TileType)iprot.ReadI32();
									BombRemoveTiles.Add(_elem44);
								}
								iprot.ReadListEnd();
							}
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 10:
						if (field.Type == Thrift.Protocol.TType.I32) {
							RemainingTurn = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 11:
						if (field.Type == Thrift.Protocol.TType.I32) {
							RemainingTime = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 12:
						if (field.Type == Thrift.Protocol.TType.I32) {
							RemainingSkill = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 13:
						if (field.Type == Thrift.Protocol.TType.Byte) {
							SiegBlessing = iprot.ReadByte();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GameModeStateP");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.id) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Id);
				oprot.WriteFieldEnd();
			}
			if (__isset.state) {
				field.Name = "state";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)State);
				oprot.WriteFieldEnd();
			}
			if (__isset.stageNo) {
				field.Name = "stageNo";
				field.Type = Thrift.Protocol.TType.I16;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI16(StageNo);
				oprot.WriteFieldEnd();
			}
			if (Heroes != null && __isset.heroes) {
				field.Name = "heroes";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Heroes.Count));
					foreach (HeroType _iter45 in Heroes)
					{
						oprot.WriteI32((int)_iter45);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.score) {
				field.Name = "score";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Score);
				oprot.WriteFieldEnd();
			}
			if (__isset.playTime) {
				field.Name = "playTime";
				field.Type = Thrift.Protocol.TType.I16;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteI16(PlayTime);
				oprot.WriteFieldEnd();
			}
			if (__isset.star) {
				field.Name = "star";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(Star);
				oprot.WriteFieldEnd();
			}
			if (RemoveTiles != null && __isset.removeTiles) {
				field.Name = "removeTiles";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, RemoveTiles.Count));
					foreach (RemoveTile _iter46 in RemoveTiles)
					{
						_iter46.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (BombRemoveTiles != null && __isset.bombRemoveTiles) {
				field.Name = "bombRemoveTiles";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, BombRemoveTiles.Count));
					foreach (TileType _iter47 in BombRemoveTiles)
					{
						oprot.WriteI32((int)_iter47);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.remainingTurn) {
				field.Name = "remainingTurn";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 10;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RemainingTurn);
				oprot.WriteFieldEnd();
			}
			if (__isset.remainingTime) {
				field.Name = "remainingTime";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 11;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RemainingTime);
				oprot.WriteFieldEnd();
			}
			if (__isset.remainingSkill) {
				field.Name = "remainingSkill";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 12;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RemainingSkill);
				oprot.WriteFieldEnd();
			}
			if (__isset.siegBlessing) {
				field.Name = "siegBlessing";
				field.Type = Thrift.Protocol.TType.Byte;
				field.ID = 13;
				oprot.WriteFieldBegin(field);
				oprot.WriteByte(SiegBlessing);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("GameModeStateP(");
			bool __first = true;
			if (__isset.id) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Id: ");
				__sb.Append(Id);
			}
			if (__isset.state) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("State: ");
				__sb.Append(State);
			}
			if (__isset.stageNo) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("StageNo: ");
				__sb.Append(StageNo);
			}
			if (Heroes != null && __isset.heroes) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Heroes: ");
				__sb.Append(Heroes);
			}
			if (__isset.score) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Score: ");
				__sb.Append(Score);
			}
			if (__isset.playTime) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayTime: ");
				__sb.Append(PlayTime);
			}
			if (__isset.star) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Star: ");
				__sb.Append(Star);
			}
			if (RemoveTiles != null && __isset.removeTiles) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RemoveTiles: ");
				__sb.Append(RemoveTiles);
			}
			if (BombRemoveTiles != null && __isset.bombRemoveTiles) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("BombRemoveTiles: ");
				__sb.Append(BombRemoveTiles);
			}
			if (__isset.remainingTurn) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RemainingTurn: ");
				__sb.Append(RemainingTurn);
			}
			if (__isset.remainingTime) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RemainingTime: ");
				__sb.Append(RemainingTime);
			}
			if (__isset.remainingSkill) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RemainingSkill: ");
				__sb.Append(RemainingSkill);
			}
			if (__isset.siegBlessing) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("SiegBlessing: ");
				__sb.Append(SiegBlessing);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
