/*
 * Moves one owned item over a Thrift protocol: a 32-bit instance id, a 32-bit model id, a 16-bit
 * amount and an equipped flag. Setters mark fields in __isset, and Write and ToString emit only
 * marked fields, in ID order. Read matches fields by ID and expected type and skips mismatches and
 * unknown IDs, so wire order is free and extra fields are tolerated. None of the fields is a
 * reference, so no null checks are involved.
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
  /// One owned item: instance id, model id, amount and whether it is equipped.
  /// </summary>
  [Serializable]
  public class OwnedItemP : TAbstractBase, TBase
  {

    private int _id;
    private int _modelId;
    /// <summary>
    /// Short caps the amount at 32767. A larger int can only be assigned through a narrowing cast,
    /// which wraps in unchecked code.
    /// </summary>
    private short _amount;
    private bool _isEquipped;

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

    public int ModelId
    {
      get
      {
        return _modelId;
      }
      set
      {
        __isset.modelId = true;
        this._modelId = value;
      }
    }

    public short Amount
    {
      get
      {
        return _amount;
      }
      set
      {
        __isset.amount = true;
        this._amount = value;
      }
    }

    /// <summary>
    /// The flag is tracked apart from the value, so an explicitly assigned IsEquipped = false is
    /// sent, while a never-assigned false is not.
    /// </summary>
    public bool IsEquipped
    {
      get
      {
        return _isEquipped;
      }
      set
      {
        __isset.isEquipped = true;
        this._isEquipped = value;
      }
    }

    /// <summary>
    /// All four flags start false; a new item writes only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool modelId;
      public bool amount;
      public bool isEquipped;
    }

    public OwnedItemP() {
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
              ModelId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I16) {
              Amount = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            // A Bool-typed field is required; an integer 0 or 1 under ID 4 is skipped.
            if (field.Type == TType.Bool) {
              IsEquipped = iprot.ReadBool();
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
      TStruct struc = new TStruct("OwnedItemP");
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
      if (__isset.modelId) {
        field.Name = "modelId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ModelId);
        oprot.WriteFieldEnd();
      }
      // Example: with Amount = 5 and IsEquipped = true assigned, Write emits field 3 (I16 5),
      // field 4 (Bool true), then stop.
      if (__isset.amount) {
        field.Name = "amount";
        field.Type = TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Amount);
        oprot.WriteFieldEnd();
      }
      if (__isset.isEquipped) {
        field.Name = "isEquipped";
        field.Type = TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsEquipped);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Gives e.g. OwnedItemP(ModelId: 12, IsEquipped: False); bools print as True or False.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("OwnedItemP(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.modelId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ModelId: ");
        __sb.Append(ModelId);
      }
      if (__isset.amount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Amount: ");
        __sb.Append(Amount);
      }
      if (__isset.isEquipped) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsEquipped: ");
        __sb.Append(IsEquipped);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
