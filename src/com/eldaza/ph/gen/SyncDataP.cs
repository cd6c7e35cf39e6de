using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace com.eldaza.ph.gen
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class SyncDataP : TAbstractBase, TBase
  {
    private List<StageP> _stageList;
    private short _episodeOpenStep;
    private short _stageStep;
    private int _gateKeyTime;
    private int _serverDateTime;
    private short _crystal;

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool stageList;
      public bool episodeOpenStep;
      public bool stageStep;
      public bool gateKeyTime;
      public bool serverDateTime;
      public bool crystal;
    }

    public SyncDataP() {
    }

    public List<StageP> StageList {
      get {
        return _stageList;
      }
      set {
        __isset.stageList = true;
        this._stageList = value;
      }
    }

    public short EpisodeOpenStep {
      get {
        return _episodeOpenStep;
      }
      set {
        __isset.episodeOpenStep = true;
        this._episodeOpenStep = value;
      }
    }

    public short StageStep {
      get {
        return _stageStep;
      }
      set {
        __isset.stageStep = true;
        this._stageStep = value;
      }
    }

    public int GateKeyTime {
      get {
        return _gateKeyTime;
      }
      set {
        __isset.gateKeyTime = true;
        this._gateKeyTime = value;
      }
    }

    public int ServerDateTime {
      get {
        return _serverDateTime;
      }
      set {
        __isset.serverDateTime = true;
        this._serverDateTime = value;
      }
    }

    public short Crystal {
      get {
        return _crystal;
      }
      set {
        __isset.crystal = true;
        this._crystal = value;
      }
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
            if (field.Type == TType.List) {
              {
                StageList = new List<StageP>();
                TList _list8 = iprot.ReadListBegin();
                for( int _i9 = 0; _i9 < _list8.Count; ++_i9)
                {
                  StageP _elem10 = new StageP();
                  _elem10.Read(iprot);
                  StageList.Add(_elem10);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I16) {
              EpisodeOpenStep = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I16) {
              StageStep = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              GateKeyTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              ServerDateTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I16) {
              Crystal = iprot.ReadI16();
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
      TStruct struc = new TStruct("SyncDataP");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (StageList != null && __isset.stageList) {
        field.Name = "stageList";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, StageList.Count));
          foreach (StageP _iter11 in StageList)
          {
            _iter11.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.episodeOpenStep) {
        field.Name = "episodeOpenStep";
        field.Type = TType.I16;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(EpisodeOpenStep);
        oprot.WriteFieldEnd();
      }
      if (__isset.stageStep) {
        field.Name = "stageStep";
        field.Type = TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(StageStep);
        oprot.WriteFieldEnd();
      }
      if (__isset.gateKeyTime) {
        field.Name = "gateKeyTime";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GateKeyTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.serverDateTime) {
        field.Name = "serverDateTime";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ServerDateTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.crystal) {
        field.Name = "crystal";
        field.Type = TType.I16;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Crystal);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SyncDataP(");
      bool __first = true;
      if (StageList != null && __isset.stageList) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StageList: ");
        __sb.Append(StageList);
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
      if (__isset.gateKeyTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GateKeyTime: ");
        __sb.Append(GateKeyTime);
      }
      if (__isset.serverDateTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ServerDateTime: ");
        __sb.Append(ServerDateTime);
      }
      if (__isset.crystal) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Crystal: ");
        __sb.Append(Crystal);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
