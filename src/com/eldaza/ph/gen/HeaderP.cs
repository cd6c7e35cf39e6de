/*
 * Holds a session header and moves it over a Thrift protocol: a player id, a request counter, a
 * platform enum and two strings. Setters mark fields in __isset. Write and ToString send the three
 * numeric fields when marked, and the two strings only when marked and non-null. Read fills fields
 * by ID and expected type and skips the rest, so field order on the wire is free. The enum travels
 * as a 32-bit int in both directions.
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
  /// Session header sent as the first argument of every call made within a session.
  /// </summary>
  [Serializable]
  public class HeaderP : TAbstractBase, TBase
  {

    private int _id;
    private int _requestCounter;
    private PlatformType _platformType;
    private string _appVersion;
    private string _methodName;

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

    public int RequestCounter
    {
      get
      {
        return _requestCounter;
      }
      set
      {
        __isset.requestCounter = true;
        this._requestCounter = value;
      }
    }

    public PlatformType PlatformType
    {
      get
      {
        return _platformType;
      }
      set
      {
        __isset.platformType = true;
        this._platformType = value;
      }
    }

    /// <summary>
    /// Setting AppVersion to null marks it set, yet Write leaves field 4 out, so the receiver sees
    /// it as absent.
    /// </summary>
    public string AppVersion
    {
      get
      {
        return _appVersion;
      }
      set
      {
        __isset.appVersion = true;
        this._appVersion = value;
      }
    }

    public string MethodName
    {
      get
      {
        return _methodName;
      }
      set
      {
        __isset.methodName = true;
        this._methodName = value;
      }
    }

    /// <summary>
    /// Flags start false; a header with nothing assigned writes only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool requestCounter;
      public bool platformType;
      public bool appVersion;
      public bool methodName;
    }

    public HeaderP() {
    }

    /// <summary>
    /// Fields missing from the input keep their earlier values and flags when the object is reused.
    /// </summary>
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
            if (field.Type == TType.I32) {
              RequestCounter = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              // The cast accepts any int, so a number with no named PlatformType member still
              // lands in the property unchecked.
              PlatformType = (PlatformType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              AppVersion = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              // A string under ID 5 overwrites MethodName; a value of another type under that ID
              // is skipped.
              MethodName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Skip consumes unknown values whole, so the following field header is read in place.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("HeaderP");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.requestCounter) {
        field.Name = "requestCounter";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RequestCounter);
        oprot.WriteFieldEnd();
      }
      if (__isset.platformType) {
        field.Name = "platformType";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        // The enum goes out as its underlying int; a member whose value is 2 is written as I32 2
        // under field ID 3.
        oprot.WriteI32((int)PlatformType);
        oprot.WriteFieldEnd();
      }
      // The null check comes first, so a flagged null string adds nothing to the output.
      if (AppVersion != null && __isset.appVersion) {
        field.Name = "appVersion";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AppVersion);
        oprot.WriteFieldEnd();
      }
      if (MethodName != null && __isset.methodName) {
        field.Name = "methodName";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(MethodName);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Enum values print by member name when one exists, otherwise as the number, e.g. HeaderP(Id:
    /// 7, RequestCounter: 3, PlatformType: ...).
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("HeaderP(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.requestCounter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RequestCounter: ");
        __sb.Append(RequestCounter);
      }
      if (__isset.platformType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlatformType: ");
        __sb.Append(PlatformType);
      }
      if (AppVersion != null && __isset.appVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AppVersion: ");
        __sb.Append(AppVersion);
      }
      if (MethodName != null && __isset.methodName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MethodName: ");
        __sb.Append(MethodName);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
