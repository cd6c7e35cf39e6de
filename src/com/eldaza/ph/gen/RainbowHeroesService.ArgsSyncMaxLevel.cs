/*
 * Holds Apache Thrift argument and result structs for several calls of RainbowHeroesService, and
 * moves them to and from a TProtocol. In every class, each property setter stores its value and
 * sets the matching flag in the nested Isset struct; Write and ToString consult those flags to
 * decide which fields exist. Read walks field headers until a Stop marker, dispatching on field ID
 * and wire type and skipping anything unexpected, so it fills only what arrived. The result
 * classes write at most one of their success value and their RHException, and success wins when
 * both are flagged.
 */
using System.Collections.Generic;

namespace com.eldaza.ph.gen {
  public partial class RainbowHeroesService {
  public partial class checkOrderHistoryByRequestId_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Backing store for the returned byte; it reads 0 until assigned, so only __isset.success
    /// tells a real 0 apart from an absent value.
    /// </summary>
    private sbyte _success;
    private RHException _rhe;

    /// <summary>
    /// Presence flags set by the property setters and never cleared by them; being public, callers
    /// can also change them directly, which changes what Write emits.
    /// </summary>
    public RainbowHeroesService.checkOrderHistoryByRequestId_result.Isset __isset;
    /// <summary>
    /// Assigning through this property is what marks the value present; writing _success directly
    /// would leave the flag false and Write would omit the field.
    /// </summary>
    public sbyte Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }

    /// <summary>
    /// Setting Rhe flags it as present even when the value assigned is null.
    /// </summary>
    public RHException Rhe
    {
      get
      {
        return _rhe;
      }
      set
      {
        __isset.rhe = true;
        this._rhe = value;
      }
    }


    /// <summary>
    /// Value-type flag set; because __isset is a field and not a property, statements like
    /// __isset.rhe = true modify this instance's copy in place.
    /// </summary>
    public struct Isset {
      public bool success;
      public bool rhe;
    }

    /// <summary>
    /// Reads from a protocol positioned at the start of this struct. Nothing is reset first, so
    /// fields absent from the stream keep their earlier values and flags. For example, a stream
    /// holding only field 1 as a struct and then Stop leaves Success and its flag untouched and
    /// sets Rhe.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        // Field ID 0 carries the call's return value and ID 1 the declared exception; any other ID
        // is consumed and ignored.
        switch (field.ID)
        {
          case 0:
            // The wire type must also match; a field with the right ID but another type is
            // skipped, not converted.
            if (field.Type == Thrift.Protocol.TType.Byte) {
              Success = iprot.ReadByte();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // The new object is assigned before its Read runs, so if that Read throws, Rhe
              // already points to the partly filled object and the rhe flag is set.
              Rhe = new RHException();
              Rhe.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called for every field, including skipped ones, so the protocol stays aligned with the
        // next field header.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Success is checked first, so when both flags are set only field 0 goes out. With Success = 3
    /// and Rhe also set, the output holds field 0 with byte 3 and then the stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("checkOrderHistoryByRequestId_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      if (this.__isset.success) {
        field.Name = "Success";
        field.Type = Thrift.Protocol.TType.Byte;
        field.ID = 0;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(Success);
        oprot.WriteFieldEnd();
      } else if (this.__isset.rhe) {
        if (Rhe != null) {
          field.Name = "Rhe";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Rhe.Write(oprot);
          oprot.WriteFieldEnd();
        }
      }
      // The stop marker is always written, even with no fields, because Read's loop ends only when
      // it meets it.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Success appears whenever flagged, including a value of 0; Rhe needs both its flag and a
    /// non-null value. An instance with only Success = 1 prints
    /// "checkOrderHistoryByRequestId_result(Success: 1)".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("checkOrderHistoryByRequestId_result(");
      bool __first = true;
      if (this.__isset.success) {
        // The __first flag puts ", " between entries but not before the first one.
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Success: ");
        __sb.Append(Success);
      }
      if (Rhe != null && __isset.rhe) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rhe: ");
        __sb.Append(Rhe== null ? "<null>" : Rhe.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

  public partial class synchronizeUserData_args : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Backing fields for the four call arguments; each has a flag in __isset that its property
    /// setter sets.
    /// </summary>
    private HeaderP _headerP;
    private int _id;
    private SyncDataP _syncDataP;
    private short _requestStageNo;

    public HeaderP HeaderP
    {
      get
      {
        return _headerP;
      }
      set
      {
        __isset.headerP = true;
        this._headerP = value;
      }
    }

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

    public SyncDataP SyncDataP
    {
      get
      {
        return _syncDataP;
      }
      set
      {
        __isset.syncDataP = true;
        this._syncDataP = value;
      }
    }

    public short RequestStageNo
    {
      get
      {
        return _requestStageNo;
      }
      set
      {
        __isset.requestStageNo = true;
        this._requestStageNo = value;
      }
    }


    /// <summary>
    /// Presence flags consulted by Write and ToString; Read sets them indirectly through the
    /// property setters.
    /// </summary>
    public Isset __isset;
    public struct Isset {
      public bool headerP;
      public bool id;
      public bool syncDataP;
      public bool requestStageNo;
    }

    /// <summary>
    /// Field IDs 1 to 4 map to HeaderP, Id, SyncDataP and RequestStageNo with types Struct, I32,
    /// Struct and I16; any other ID or a type mismatch is skipped.
    /// </summary>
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
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // A fresh HeaderP is created for every occurrence of field 1, so a repeated field
              // replaces the earlier object rather than merging into it.
              HeaderP = new HeaderP();
              HeaderP.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              SyncDataP = new SyncDataP();
              SyncDataP.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.I16) {
              RequestStageNo = iprot.ReadI16();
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

    /// <summary>
    /// Each field is written on its own, in ID order 1 to 4. Struct fields need both a flag and a
    /// non-null value; primitive fields need only the flag, so an Id flagged with the default 0 is
    /// still sent as 0.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("synchronizeUserData_args");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (HeaderP != null && __isset.headerP) {
        field.Name = "headerP";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        HeaderP.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The field IDs and types written here mirror the cases in Read, so a round trip restores
      // the same values and flags.
      if (__isset.id) {
        field.Name = "id";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (SyncDataP != null && __isset.syncDataP) {
        field.Name = "syncDataP";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        SyncDataP.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.requestStageNo) {
        field.Name = "requestStageNo";
        field.Type = Thrift.Protocol.TType.I16;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(RequestStageNo);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Uses the same presence rules as Write, so the text lists exactly the fields Write would
    /// emit.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("synchronizeUserData_args(");
      bool __first = true;
      if (HeaderP != null && __isset.headerP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HeaderP: ");
        __sb.Append(HeaderP== null ? "<null>" : HeaderP.ToString());
      }
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (SyncDataP != null && __isset.syncDataP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SyncDataP: ");
        __sb.Append(SyncDataP== null ? "<null>" : SyncDataP.ToString());
      }
      if (__isset.requestStageNo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RequestStageNo: ");
        __sb.Append(RequestStageNo);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

  public partial class synchronizeUserData_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Holds the SyncDataP returned by the call; its flag is set only through the Success property.
    /// </summary>
    private SyncDataP _success;
    private RHException _rhe;

    public SyncDataP Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }

    public RHException Rhe
    {
      get
      {
        return _rhe;
      }
      set
      {
        __isset.rhe = true;
        this._rhe = value;
      }
    }


    public Isset __isset;
    public struct Isset {
      public bool success;
      public bool rhe;
    }

    /// <summary>
    /// Field 0 as a struct fills Success and field 1 as a struct fills Rhe; other fields are
    /// skipped, and values not in the stream stay as they were.
    /// </summary>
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
          case 0:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // The new SyncDataP is assigned before it reads, so a failed read leaves a partly
              // filled object flagged as present.
              Success = new SyncDataP();
              Success.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              Rhe = new RHException();
              Rhe.Read(iprot);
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

    /// <summary>
    /// When success is flagged, the else-if means Rhe is never considered, even if Success is null.
    /// So with success flagged, Success null and Rhe set, only the stop marker is written.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("synchronizeUserData_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      if (this.__isset.success) {
        if (Success != null) {
          field.Name = "Success";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          Success.Write(oprot);
          oprot.WriteFieldEnd();
        }
      } else if (this.__isset.rhe) {
        if (Rhe != null) {
          field.Name = "Rhe";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Rhe.Write(oprot);
          oprot.WriteFieldEnd();
        }
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Each value is listed only when it is both flagged and non-null.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("synchronizeUserData_result(");
      bool __first = true;
      if (Success != null && __isset.success) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Success: ");
        __sb.Append(Success== null ? "<null>" : Success.ToString());
      }
      if (Rhe != null && __isset.rhe) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rhe: ");
        __sb.Append(Rhe== null ? "<null>" : Rhe.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

  public partial class requestMaxLevelReward_args : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Backing fields for the three arguments; Star travels as a 16-bit integer.
    /// </summary>
    private HeaderP _headerP;
    private int _id;
    private short _star;

    public HeaderP HeaderP
    {
      get
      {
        return _headerP;
      }
      set
      {
        __isset.headerP = true;
        this._headerP = value;
      }
    }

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

    public short Star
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


    public Isset __isset;
    public struct Isset {
      public bool headerP;
      public bool id;
      public bool star;
    }

    /// <summary>
    /// Field IDs 1 to 3 map to HeaderP as Struct, Id as I32 and Star as I16; any other ID or a
    /// mismatched wire type is consumed with Skip.
    /// </summary>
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
            if (field.Type == Thrift.Protocol.TType.Struct) {
              HeaderP = new HeaderP();
              HeaderP.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I16) {
              Star = iprot.ReadI16();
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

    /// <summary>
    /// Fields are written in ID order and only when flagged; HeaderP also needs to be non-null,
    /// while Id and Star are sent even at their default of 0 once flagged.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("requestMaxLevelReward_args");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (HeaderP != null && __isset.headerP) {
        field.Name = "headerP";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        HeaderP.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.id) {
        field.Name = "id";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.star) {
        field.Name = "star";
        field.Type = Thrift.Protocol.TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Star);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists the same fields that Write would emit, separated by ", ".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("requestMaxLevelReward_args(");
      bool __first = true;
      if (HeaderP != null && __isset.headerP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HeaderP: ");
        __sb.Append(HeaderP== null ? "<null>" : HeaderP.ToString());
      }
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.star) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Star: ");
        __sb.Append(Star);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

  public partial class requestMaxLevelReward_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// The returned list of 32-bit integers; a null list with the flag set still produces no field
    /// on write.
    /// </summary>
    private List<int> _success;
    private RHException _rhe;

    public List<int> Success
    {
      get
      {
        return _success;
      }
      set
      {
        __isset.success = true;
        this._success = value;
      }
    }

    public RHException Rhe
    {
      get
      {
        return _rhe;
      }
      set
      {
        __isset.rhe = true;
        this._rhe = value;
      }
    }


    public Isset __isset;
    public struct Isset {
      public bool success;
      public bool rhe;
    }

    /// <summary>
    /// Field 0 is read as a list of I32 values and field 1 as an RHException struct; anything else
    /// is skipped.
    /// </summary>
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
          case 0:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A new list is created each time field 0 arrives, so an earlier list is replaced
                // and not appended to.
                Success = new List<int>();
                // The list header gives the element count, and the loop performs exactly that many
                // ReadI32 calls. A count of 3 yields three reads and a three-element list; a count
                // of 0 yields an empty, non-null list with success flagged.
                Thrift.Protocol.TList _list16 = iprot.ReadListBegin();
                for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
                {
                  int _elem18;
                  _elem18 = iprot.ReadI32();
                  Success.Add(_elem18);
                }
                // Ends the list so that ReadFieldEnd and the next header read start at the right
                // position.
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              Rhe = new RHException();
              Rhe.Read(iprot);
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

    /// <summary>
    /// As in the other result structs, success takes precedence, and a flagged null Success blocks
    /// writing Rhe.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("requestMaxLevelReward_result");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();

      if (this.__isset.success) {
        if (Success != null) {
          field.Name = "Success";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          {
            // The header records the I32 element type and Success.Count ahead of the elements;
            // Read relies on that count to know how many values follow. A list {5, 7} writes a
            // header with count 2 and then 5 and 7.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Success.Count));
            foreach (int _iter19 in Success)
            {
              oprot.WriteI32(_iter19);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
      } else if (this.__isset.rhe) {
        if (Rhe != null) {
          field.Name = "Rhe";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          Rhe.Write(oprot);
          oprot.WriteFieldEnd();
        }
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Success is passed to StringBuilder.Append(object), which uses List&lt;int&gt;.ToString, and
    /// that gives the type name rather than the elements.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("requestMaxLevelReward_result(");
      bool __first = true;
      if (Success != null && __isset.success) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Success: ");
        __sb.Append(Success);
      }
      if (Rhe != null && __isset.rhe) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rhe: ");
        __sb.Append(Rhe== null ? "<null>" : Rhe.ToString());
      }
      // The closing parenthesis is appended even when no field qualified, giving
      // "requestMaxLevelReward_result()".
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
}
