/*
 * Carries two strings, a game id and its password, over a Thrift protocol. Setters mark fields in
 * __isset, and Write and ToString include a field only when it is both marked and non-null. Read
 * matches fields by ID and string type, skipping all others. Fields absent from the input keep
 * their earlier values.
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
  /// Credentials of a newly created player: the game id and its password.
  /// </summary>
  [Serializable]
  public class NewUserP : TAbstractBase, TBase
  {

    private string _gameId;
    private string _gameIdPw;

    public string GameId
    {
      get
      {
        return _gameId;
      }
      // Assigning null marks the field set, but Write and ToString still omit it because of their
      // null checks.
      set
      {
        __isset.gameId = true;
        this._gameId = value;
      }
    }

    public string GameIdPw
    {
      get
      {
        return _gameIdPw;
      }
      set
      {
        __isset.gameIdPw = true;
        this._gameIdPw = value;
      }
    }

    /// <summary>
    /// Both flags start false, so a new object writes only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool gameId;
      public bool gameIdPw;
    }

    public NewUserP() {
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
            // A non-string value under ID 1 is skipped, leaving GameId and its flag unchanged.
            if (field.Type == TType.String) {
              GameId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              GameIdPw = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("NewUserP");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Example: with GameId assigned and GameIdPw never assigned, Write emits field 1 as a
      // string, then stop; the receiver sees no field 2.
      if (GameId != null && __isset.gameId) {
        field.Name = "gameId";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(GameId);
        oprot.WriteFieldEnd();
      }
      if (GameIdPw != null && __isset.gameIdPw) {
        field.Name = "gameIdPw";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(GameIdPw);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists each set, non-null field, with a comma only between entries.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("NewUserP(");
      bool __first = true;
      if (GameId != null && __isset.gameId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GameId: ");
        __sb.Append(GameId);
      }
      if (GameIdPw != null && __isset.gameIdPw) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GameIdPw: ");
        __sb.Append(GameIdPw);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
