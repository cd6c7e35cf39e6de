/*
 * Holds one gift record as nine optional numeric fields and converts it to and from a Thrift
 * protocol stream. Each property setter raises a matching flag in __isset, and Write and ToString
 * emit only flagged fields, so a field counts as present once assigned, even when the value is
 * zero. Read walks the incoming field headers until the stop marker, assigns known IDs through the
 * setters so the flags follow the data, and skips anything else. Field IDs 1 to 9 and their wire
 * types must stay identical between Read and Write for a written gift to read back the same.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace com.eldaza.ph.gen
{
  /// <summary>
  /// 친구가 선물을 보내준 것 // 관리대상인 Gift , 상호간 주고받음
  /// </summary>
  [Serializable]
  public class GiftP : TAbstractBase, TBase
  {

    /// <summary>
    /// One flag per field. A new instance starts with every flag false, so Write on an untouched
    /// GiftP emits only the stop marker and ToString gives "GiftP()". No code here ever clears a
    /// flag.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool giftId;
      public bool senderId;
      public bool receiverId;
      public bool rewardId;
      public bool productId;
      public bool amount;
      public bool scriptId;
      public bool isReceive;
      public bool sendTime;
    }

    /// <summary>
    /// Public and mutable, so a caller can clear a flag directly to leave that field out of Write
    /// and ToString without resetting its stored value.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Backing values: read them together with the matching __isset flag, since an unset field and
    /// an explicit zero both hold 0 here.
    /// </summary>
    private int _giftId;
    private int _senderId;
    private int _receiverId;
    private int _rewardId;
    private int _productId;
    private short _amount;
    private int _scriptId;
    private sbyte _isReceive;
    private int _sendTime;
    
    
    /// <summary>
    /// Gift ID
    /// </summary>
    public int GiftId
    {
      get
      {
        return _giftId;
      }
      set
      {
        // The flag is raised on every assignment, so setting GiftId to 0 still marks it present
        // and Write sends it. The other setters follow the same rule.
        __isset.giftId = true;
        this._giftId = value;
      }
    }
    
    /// <summary>
    /// 보내는 사람 Player ID
    /// </summary>
    public int SenderId
    {
      get
      {
        return _senderId;
      }
      set
      {
        __isset.senderId = true;
        this._senderId = value;
      }
    }
    
    /// <summary>
    /// 받는 사림 Player ID
    /// </summary>
    public int ReceiverId
    {
      get
      {
        return _receiverId;
      }
      set
      {
        __isset.receiverId = true;
        this._receiverId = value;
      }
    }
    
    /// <summary>
    /// 선물로 전달될 보상 목록
    /// </summary>
    public int RewardId
    {
      get
      {
        return _rewardId;
      }
      set
      {
        __isset.rewardId = true;
        this._rewardId = value;
      }
    }
    
    /// <summary>
    /// 선물 보낸 아이템ID (캔디 선물 등)
    /// </summary>
    public int ProductId
    {
      get
      {
        return _productId;
      }
      set
      {
        __isset.productId = true;
        this._productId = value;
      }
    }
    
    /// <summary>
    /// 선물양 (ex:  3 하트세트 , 3하트 )
    /// </summary>
    public short Amount
    {
      get
      {
        return _amount;
      }
      set
      {
        // Amount travels as a 16-bit value, so it spans -32768 to 32767; larger counts cannot be
        // stored in this field.
        __isset.amount = true;
        this._amount = value;
      }
    }
    
    /// <summary>
    /// 전달될 스토리번호
    /// </summary>
    public int ScriptId
    {
      get
      {
        return _scriptId;
      }
      set
      {
        __isset.scriptId = true;
        this._scriptId = value;
      }
    }
    
    /// <summary>
    /// 선물 수령 유무
    ///0: not Receive
    ///1: Receive
    /// </summary>
    public sbyte IsReceive
    {
      get
      {
        return _isReceive;
      }
      set
      {
        __isset.isReceive = true;
        this._isReceive = value;
      }
    }
    
    /// <summary>
    /// 선물 보낸 시각
    /// </summary>
    public int SendTime
    {
      get
      {
        return _sendTime;
      }
      set
      {
        __isset.sendTime = true;
        this._sendTime = value;
      }
    }
    

    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // The loop ends only on a Stop header. Fields absent from the stream keep whatever value and
      // flag the instance had before Read, and a field ID seen twice ends with the later value.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // The type check matters: a field 1 that arrives with another wire type is skipped,
            // not read as I32, so the field stays unset instead of corrupting the stream position.
            if (field.Type == TType.I32) {
              GiftId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              SenderId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              ReceiverId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              RewardId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              ProductId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            // Field 6 accepts only I16; an amount encoded as I32 would be skipped, leaving Amount
            // unset with no error.
            if (field.Type == TType.I16) {
              Amount = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              ScriptId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            // ReadByte yields a signed byte, so any byte above 127 appears as a negative IsReceive
            // value.
            if (field.Type == TType.Byte) {
              IsReceive = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              SendTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped according to their wire type so the following fields stay
          // aligned, which lets this reader accept structs that carry extra fields.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs after read and skipped fields alike, closing each header that ReadFieldBegin
        // opened.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GiftP");
      oprot.WriteStructBegin(struc);
      // A single TField is reused; every block overwrites Name, Type and ID before
      // WriteFieldBegin, so a new block must set all three or it inherits the previous field's
      // values.
      TField field = new TField();
      // Fields are written in ascending ID order, each only when its flag is set.
      if (__isset.giftId) {
        field.Name = "giftId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GiftId);
        oprot.WriteFieldEnd();
      }
      if (__isset.senderId) {
        field.Name = "senderId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SenderId);
        oprot.WriteFieldEnd();
      }
      if (__isset.receiverId) {
        field.Name = "receiverId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReceiverId);
        oprot.WriteFieldEnd();
      }
      if (__isset.rewardId) {
        field.Name = "rewardId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RewardId);
        oprot.WriteFieldEnd();
      }
      if (__isset.productId) {
        field.Name = "productId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProductId);
        oprot.WriteFieldEnd();
      }
      if (__isset.amount) {
        field.Name = "amount";
        field.Type = TType.I16;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Amount);
        oprot.WriteFieldEnd();
      }
      if (__isset.scriptId) {
        field.Name = "scriptId";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ScriptId);
        oprot.WriteFieldEnd();
      }
      if (__isset.isReceive) {
        field.Name = "isReceive";
        field.Type = TType.Byte;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(IsReceive);
        oprot.WriteFieldEnd();
      }
      if (__isset.sendTime) {
        field.Name = "sendTime";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SendTime);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the loop in Read; without it a reader would take whatever
      // follows in the stream as further fields.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GiftP(");
      // __first decides whether a ", " separator goes before an entry. For example, with only
      // GiftId 5 and Amount 3 set, the result is "GiftP(GiftId: 5, Amount: 3)".
      bool __first = true;
      if (__isset.giftId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GiftId: ");
        __sb.Append(GiftId);
      }
      if (__isset.senderId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SenderId: ");
        __sb.Append(SenderId);
      }
      if (__isset.receiverId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReceiverId: ");
        __sb.Append(ReceiverId);
      }
      if (__isset.rewardId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RewardId: ");
        __sb.Append(RewardId);
      }
      if (__isset.productId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProductId: ");
        __sb.Append(ProductId);
      }
      if (__isset.amount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Amount: ");
        __sb.Append(Amount);
      }
      if (__isset.scriptId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ScriptId: ");
        __sb.Append(ScriptId);
      }
      if (__isset.isReceive) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsReceive: ");
        __sb.Append(IsReceive);
      }
      if (__isset.sendTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SendTime: ");
        __sb.Append(SendTime);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
