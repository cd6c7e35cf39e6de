/*
 * Holds three 16-bit asset counters and moves them over a Thrift protocol. Each property setter
 * marks its field in __isset. Those flags decide what Write sends and what ToString shows, so a
 * field never assigned stays off the wire even when its value is zero. Read walks incoming fields
 * by ID, so their order on the wire does not matter. It assigns through the same setters, which
 * sets the flag of each field it finds.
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
  /// A player's asset state: crystals and the star counters.
  /// </summary>
  [Serializable]
  public class AssetStateP : TAbstractBase, TBase
  {

    private short _crystal;
    private short _upgradeStar;
    private short _starInMaxLevel;

    public short Crystal
    {
      get
      {
        return _crystal;
      }
      set
      {
        __isset.crystal = true;
        this._crystal = value;
      }
    }

    public short UpgradeStar
    {
      get
      {
        return _upgradeStar;
      }
      set
      {
        __isset.upgradeStar = true;
        this._upgradeStar = value;
      }
    }

    public short StarInMaxLevel
    {
      get
      {
        return _starInMaxLevel;
      }
      set
      {
        __isset.starInMaxLevel = true;
        this._starInMaxLevel = value;
      }
    }

    /// <summary>
    /// Records which fields were assigned. All three start false in a new object, so Write on a
    /// fresh instance emits only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool crystal;
      public bool upgradeStar;
      public bool starInMaxLevel;
    }

    public AssetStateP() {
    }

    /// <summary>
    /// Read never clears earlier values or flags, so reading into a reused object keeps any field
    /// the new input omits.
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
            // A field whose ID matches but whose type is not I16 is skipped rather than read,
            // leaving that property and its flag unchanged.
            if (field.Type == TType.I16) {
              Crystal = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I16) {
              UpgradeStar = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I16) {
              StarInMaxLevel = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skip consumes the whole value of an unknown ID, so the next ReadFieldBegin starts on a
          // field header.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AssetStateP");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Example: with only Crystal = 3 assigned, Write emits field 1 as I16 3 and then the stop
      // marker; fields 2 and 3 are absent.
      if (__isset.crystal) {
        field.Name = "crystal";
        field.Type = TType.I16;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Crystal);
        oprot.WriteFieldEnd();
      }
      if (__isset.upgradeStar) {
        field.Name = "upgradeStar";
        field.Type = TType.I16;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(UpgradeStar);
        oprot.WriteFieldEnd();
      }
      if (__isset.starInMaxLevel) {
        field.Name = "starInMaxLevel";
        field.Type = TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(StarInMaxLevel);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists only assigned fields with a comma between entries, e.g. AssetStateP(Crystal: 3,
    /// StarInMaxLevel: 1).
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("AssetStateP(");
      bool __first = true;
      if (__isset.crystal) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Crystal: ");
        __sb.Append(Crystal);
      }
      if (__isset.upgradeStar) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradeStar: ");
        __sb.Append(UpgradeStar);
      }
      if (__isset.starInMaxLevel) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StarInMaxLevel: ");
        __sb.Append(StarInMaxLevel);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
