/*
 * Moves one friend record over a Thrift protocol: a 32-bit id, a 64-bit social platform id and two
 * 16-bit progress steps. Each setter marks its field in __isset, and Write and ToString emit only
 * marked fields, in ID order 1 to 4. Read matches fields by ID and expected type, so their order
 * on the wire is free. It skips a known ID with the wrong type, and every unknown ID, without
 * touching any property. Reading into a reused object leaves fields absent from the input at their
 * earlier values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace com.eldaza.ph.gen
{
  /// <summary>
  /// A game friend: player id, social platform id and progress (episode and stage).
  /// </summary>
  [Serializable]
  public class FriendP : TAbstractBase, TBase
  {

    private int _id;
    /// <summary>
    /// Stored as long because field 2 travels as I64; an int could not hold values above
    /// 2,147,483,647.
    /// </summary>
    private long _socialPlatformId;
    private short _episodeOpenStep;
    private short _stageStep;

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

    public long SocialPlatformId
    {
      get
      {
        return _socialPlatformId;
      }
      set
      {
        __isset.socialPlatformId = true;
        this._socialPlatformId = value;
      }
    }

    public short EpisodeOpenStep
    {
      get
      {
        return _episodeOpenStep;
      }
      set
      {
        __isset.episodeOpenStep = true;
        this._episodeOpenStep = value;
      }
    }

    public short StageStep
    {
      get
      {
        return _stageStep;
      }
      set
      {
        __isset.stageStep = true;
        this._stageStep = value;
      }
    }

    /// <summary>
    /// All flags start false, so a new FriendP writes only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool socialPlatformId;
      public bool episodeOpenStep;
      public bool stageStep;
    }

    public FriendP() {
    }

    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // An I32 value under ID 2 does not match and is skipped, so SocialPlatformId stays
            // unset instead of being widened.
            if (field.Type == TType.I64) {
              SocialPlatformId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // The 16-bit step fields hold only -32768 to 32767, the range ReadI16 can return.
            if (field.Type == TType.I16) {
              EpisodeOpenStep = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I16) {
              StageStep = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Skip consumes the whole unknown value, including nested structs or lists, so the
            // next ReadFieldBegin lands on a field header.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("FriendP");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Example: with Id = 7 and StageStep = 2 assigned, the output holds field 1 (I32 7), field 4
      // (I16 2), then stop.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.socialPlatformId) {
        field.Name = "socialPlatformId";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(SocialPlatformId);
        oprot.WriteFieldEnd();
      }
      if (__isset.episodeOpenStep) {
        field.Name = "episodeOpenStep";
        field.Type = TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(EpisodeOpenStep);
        oprot.WriteFieldEnd();
      }
      if (__isset.stageStep) {
        field.Name = "stageStep";
        field.Type = TType.I16;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(StageStep);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      // Gives e.g. FriendP(Id: 7, StageStep: 2). A separator is added only before the second and
      // later entries.
      StringBuilder __sb = new StringBuilder("FriendP(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.socialPlatformId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SocialPlatformId: ");
        __sb.Append(SocialPlatformId);
      }
      if (__isset.episodeOpenStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EpisodeOpenStep: ");
        __sb.Append(EpisodeOpenStep);
      }
      if (__isset.stageStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StageStep: ");
        __sb.Append(StageStep);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
