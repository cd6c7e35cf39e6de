/*
 * Carries an int time and a list of int ids over a Thrift protocol. Setters flag each field in
 * __isset. Write and ToString include the time when it is flagged, and the list only when it is
 * flagged and non-null. Read fills fields by ID and skips anything with an unknown ID or an
 * unexpected type.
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
  /// Episode key state: the time answered and the ids of friends who sent a key.
  /// </summary>
  [Serializable]
  public class EpisodeKeyP : TAbstractBase, TBase
  {

    private int _time;
    private List<int> _resultList;

    public int Time
    {
      get
      {
        return _time;
      }
      set
      {
        __isset.time = true;
        this._time = value;
      }
    }

    /// <summary>
    /// Assigning null still sets the flag, but Write and ToString then leave the list out.
    /// </summary>
    public List<int> ResultList
    {
      get
      {
        return _resultList;
      }
      set
      {
        __isset.resultList = true;
        this._resultList = value;
      }
    }

    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool time;
      public bool resultList;
    }

    public EpisodeKeyP() {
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
              Time = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one. A list of count zero on the wire yields
                // an empty, non-null list whose flag is set.
                ResultList = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                // The count from the list header drives the loop, and each element is read as a
                // 32-bit int.
                for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  int _elem3;
                  _elem3 = iprot.ReadI32();
                  ResultList.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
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
      TStruct struc = new TStruct("EpisodeKeyP");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.time) {
        field.Name = "time";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Time);
        oprot.WriteFieldEnd();
      }
      // Example: ResultList {5, 9} writes a list header of element type I32 with count 2, then 5
      // and 9.
      if (ResultList != null && __isset.resultList) {
        field.Name = "resultList";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, ResultList.Count));
          foreach (int _iter4 in ResultList)
          {
            oprot.WriteI32(_iter4);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EpisodeKeyP(");
      bool __first = true;
      if (__isset.time) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Time: ");
        __sb.Append(Time);
      }
      if (ResultList != null && __isset.resultList) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ResultList: ");
        // Append receives the List object itself, so the text shows the list's type name rather
        // than its elements.
        __sb.Append(ResultList);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
