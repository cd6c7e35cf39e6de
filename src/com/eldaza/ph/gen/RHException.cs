/*
 * Defines an exception that can be thrown in .NET and can also be read from or written to a Thrift
 * protocol. It carries an id, an error code, a message string and a stack trace string. Setters
 * mark fields in __isset, and Write and ToString include the ints when marked and the strings only
 * when marked and non-null. Read matches fields by ID and expected type and skips the rest.
 * ErrorMsg is never passed to the base exception, so a catch block must read ErrorMsg rather than
 * Message to see the received text.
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
  /// The service's declared error: player id, error code, message and the server's stack trace.
  /// </summary>
  [Serializable]
  public class RHException : TException, TBase
  {

    private int _id;
    private int _errorCode;
    private string _errorMsg;
    private string _stackTrace;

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

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        __isset.errorCode = true;
        this._errorCode = value;
      }
    }

    public string ErrorMsg
    {
      get
      {
        return _errorMsg;
      }
      set
      {
        __isset.errorMsg = true;
        this._errorMsg = value;
      }
    }

    /// <summary>
    /// The new modifier hides Exception.StackTrace. Through an RHException reference this returns
    /// the received string; through an Exception or TException reference the base trace of the
    /// local throw is returned.
    /// </summary>
    public new string StackTrace
    {
      get
      {
        return _stackTrace;
      }
      set
      {
        __isset.stackTrace = true;
        this._stackTrace = value;
      }
    }

    /// <summary>
    /// Flags start false; a new RHException writes only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool errorCode;
      public bool errorMsg;
      public bool stackTrace;
    }

    public RHException() {
    }

    /// <summary>
    /// Fields absent from the input keep their earlier values and flags.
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
              ErrorCode = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              ErrorMsg = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              // Assigns through the hiding property, so the base exception's own trace is
              // untouched.
              StackTrace = iprot.ReadString();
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
      TStruct struc = new TStruct("RHException");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Example: with Id = 7 and ErrorCode = 3 assigned and ErrorMsg null, Write emits field 1
      // (I32 7), field 2 (I32 3), then stop.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.errorCode) {
        field.Name = "errorCode";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ErrorCode);
        oprot.WriteFieldEnd();
      }
      // A flagged null message is left out, so the receiver sees field 3 as unset.
      if (ErrorMsg != null && __isset.errorMsg) {
        field.Name = "errorMsg";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ErrorMsg);
        oprot.WriteFieldEnd();
      }
      if (StackTrace != null && __isset.stackTrace) {
        field.Name = "stackTrace";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(StackTrace);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Overrides Exception.ToString without calling the base, so logging this exception shows only
    /// its set fields, e.g. RHException(ErrorCode: 3, ErrorMsg: ...), with no base message or
    /// trace.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RHException(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.errorCode) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorCode: ");
        __sb.Append(ErrorCode);
      }
      if (ErrorMsg != null && __isset.errorMsg) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorMsg: ");
        __sb.Append(ErrorMsg);
      }
      if (StackTrace != null && __isset.stackTrace) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StackTrace: ");
        __sb.Append(StackTrace);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
