/*
 * Holds the argument and result structures that carry reward, review, like and invitation calls of
 * RainbowHeroesService over a Thrift TProtocol. Each structure keeps private backing fields plus a
 * nested Isset struct whose flags are raised by the property setters. Write checks those flags to
 * decide which fields go on the wire. Read raises them again through the same setters as fields
 * arrive. Argument structures send a HeaderP as field 1 and an int as field 2, and
 * inviteFriends_args adds a string list as field 3. Result structures carry either a success value
 * as field 0 or an RHException as field 1, and Read never clears earlier values or flags, so
 * fields absent from the stream keep whatever the instance already held.
 */
namespace com.eldaza.ph.gen {
  public partial class RainbowHeroesService {
    public partial class requestFreeCrystalReward_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      /// <summary>
      /// Backing list for Success; it stays null until the setter or Read assigns it.
      /// </summary>
      private System.Collections.Generic.List<int> _success;
      private RHException _rhe;

      /// <summary>
      /// Presence flags that Write and ToString consult. Assigning null through Success still
      /// raises the flag, so Write then sees success flagged but skips the null list and writes no
      /// field at all.
      /// </summary>
      public RainbowHeroesService.requestFreeCrystalReward_result.Isset __isset;
      /// <summary>
      /// The setter raises __isset.success even for null, and the getter hands out the same list
      /// object, so edits made through the getter change what Write later sends.
      /// </summary>
      public System.Collections.Generic.List<int> Success {
        get {
          return _success;
        }
        set {
          __isset.success = true;
          this._success = value;
        }
      }

      public RHException Rhe {
        get {
          return _rhe;
        }
        set {
          __isset.rhe = true;
          this._rhe = value;
        }
      }

      /// <summary>
      /// Consumes one struct from iprot. Each loop pass reads a field header, dispatches on its
      /// numeric id, and closes it with ReadFieldEnd, until a Stop header ends the loop.
      /// </summary>
      public void Read(Thrift.Protocol.TProtocol iprot) {
        iprot.ReadStructBegin();
        while (true) {
          Thrift.Protocol.TField field = iprot.ReadFieldBegin();
          // The Stop marker is the only way out of the loop, so a stream cut short before it
          // surfaces as whatever the protocol does at end of input.
          if (field.Type == Thrift.Protocol.TType.Stop) { 
            break; 
          }
          switch (field.ID) {
            // Field id 0 is the success slot of every result structure in this file.
            case 0:
              // The id is matched and the wire type is also checked, so a field 0 carrying a
              // different type is skipped instead of being read as a list.
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // A new list replaces any earlier one, so if field 0 appears twice, only the
                  // second list survives.
                  Success = new System.Collections.Generic.List<int>();
                  Thrift.Protocol.TList _list33 = iprot.ReadListBegin();
                  // Reads exactly Count values from the list header. For example, a header with
                  // Count 2 followed by 5 and 9 yields Success = [5, 9], and Count 0 gives an
                  // empty but flagged list.
                  for( int _i34 = 0; _i34 < _list33.Count; ++_i34) {
                    int _elem35;
                    _elem35 = iprot.ReadI32();
                    Success.Add(_elem35);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                // Skipping by the declared type consumes the whole value, so the next
                // ReadFieldBegin starts on a field boundary.
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == Thrift.Protocol.TType.Struct) {
                // A fresh RHException is filled by its own Read, which consumes the nested struct
                // up to its own Stop marker.
                Rhe = new RHException();
                Rhe.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown ids are skipped, so a peer that sends extra fields does not break this
            // reader.
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Serializes the reply as one struct. The else-if means success wins whenever its flag is
      /// set, and Rhe is written only when success was never flagged.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct _struct36 = new Thrift.Protocol.TStruct("requestFreeCrystalReward_result");
        oprot.WriteStructBegin(_struct36);
        Thrift.Protocol.TField _field37 = new Thrift.Protocol.TField();
        // Example: success flagged with [5, 9] and rhe also flagged writes only field 0 as an I32
        // list header with count 2, then 5 and 9, then Stop.
        if (this.__isset.success) {
          // Success flagged but null writes no field, and the else-if keeps Rhe from being tried,
          // so the struct goes out empty.
          if (Success != null) {
            _field37.Name = "Success";
            _field37.Type = Thrift.Protocol.TType.List;
            _field37.ID = 0;
            oprot.WriteFieldBegin(_field37);
            {
              // The header carries the element type and count ahead of the values, and Read
              // depends on that count to know how many ints follow.
              oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Success.Count));
              foreach (int _iter38 in Success)            {
                oprot.WriteI32(_iter38);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            _field37.Name = "Rhe";
            _field37.Type = Thrift.Protocol.TType.Struct;
            _field37.ID = 1;
            oprot.WriteFieldBegin(_field37);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        // Read's loop stops only on this marker, so every Write must end with it before
        // WriteStructEnd.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Builds a readable form listing only fields that are both flagged and non-null. __first
      /// decides whether a comma separator is needed, so an empty reply prints as
      /// "requestFreeCrystalReward_result()".
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("requestFreeCrystalReward_result(");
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
        __sb.Append(")");
        return __sb.ToString();
      }

      /// <summary>
      /// Both flags start false in a new instance, and nothing in this file ever resets them to
      /// false.
      /// </summary>
      public struct Isset {
        public bool success;
        public bool rhe;
      }
    }

    /// <summary>
    /// Request for updateReviewState: a HeaderP as field 1 and an int as field 2, each written
    /// independently when set.
    /// </summary>
    public class updateReviewState_args : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      private HeaderP _headerP;
      /// <summary>
      /// Defaults to 0. Without the flag, that 0 is never written, so "not set" and "set to 0" stay
      /// distinguishable on the wire.
      /// </summary>
      private int _id;

      public RainbowHeroesService.updateReviewState_args.Isset __isset;
      /// <summary>
      /// The setter raises the flag even when assigning null, but Write also requires a non-null
      /// value before emitting field 1.
      /// </summary>
      public HeaderP HeaderP {
        get {
          return _headerP;
        }
        set {
          __isset.headerP = true;
          this._headerP = value;
        }
      }

      /// <summary>
      /// Any assignment, including 0, raises __isset.id, and Write then emits the value.
      /// </summary>
      public int Id {
        get {
          return _id;
        }
        set {
          __isset.id = true;
          this._id = value;
        }
      }

      /// <summary>
      /// Same field loop as the result structures, but the ids are 1 and 2, and there is no id 0
      /// here.
      /// </summary>
      public void Read (Thrift.Protocol.TProtocol iprot) {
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
                // A new HeaderP is created and filled by its own Read, replacing whatever header
                // this instance held.
                this.HeaderP = new HeaderP();
                this.HeaderP.Read(iprot);
              } else { 
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // Only an I32 field 2 is accepted. Any other type is skipped, and Id keeps its
              // previous value and flag.
              if (field.Type == Thrift.Protocol.TType.I32) {
                Id = iprot.ReadI32();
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
      /// Unlike the result Write, both fields are emitted independently, so a request may carry the
      /// header, the id, both or neither before the Stop marker.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("updateReviewState_args");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // The header needs both a flag and a non-null value; either one missing drops field 1
        // entirely.
        if (this.HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          this.HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // The id is a value type, so only the flag matters. Example: Id = 0 set explicitly writes
        // an I32 field 2 holding 0.
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Example: HeaderP unset and Id = 7 prints "updateReviewState_args(Id: 7)".
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("updateReviewState_args(");
        bool __first = true;
        if (this.HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(this.HeaderP== null ? "<null>" : this.HeaderP.ToString());
        }
        if (__isset.id) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Id: ");
          __sb.Append(Id);
        }
        __sb.Append(")");
        return __sb.ToString();
      }

      /// <summary>
      /// Flags for the two request fields, raised by the setters and by Read.
      /// </summary>
      public struct Isset {
        public bool headerP;
        public bool id;
      }
    }

    /// <summary>
    /// Reply of updateReviewState: a single signed byte as field 0, or an RHException as field 1.
    /// </summary>
    public class updateReviewState_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      /// <summary>
      /// Signed byte matching the Thrift Byte type read and written below. It is 0 until set.
      /// </summary>
      private sbyte _success;
      private RHException _rhe;

      public RainbowHeroesService.updateReviewState_result.Isset __isset;
      /// <summary>
      /// The setter raises the flag, so even a stored 0 counts as a present success value.
      /// </summary>
      public sbyte Success {
        get {
          return _success;
        }
        set {
          __isset.success = true;
          this._success = value;
        }
      }

      public RHException Rhe {
        get {
          return _rhe;
        }
        set {
          __isset.rhe = true;
          this._rhe = value;
        }
      }

      public void Read (Thrift.Protocol.TProtocol iprot) {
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
              // Thrift's Byte wire type fills the sbyte Success. Any other type under id 0 is
              // skipped.
              if (field.Type == Thrift.Protocol.TType.Byte) {
                Success = iprot.ReadByte();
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

      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("updateReviewState_result");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        // Success is a value type, so the flag alone decides. A flagged 0 is written as field 0,
        // and Rhe is then ignored even if set.
        if (__isset.success) {
          field.Name = "Success";
          field.Type = Thrift.Protocol.TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (__isset.rhe) {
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
      /// Example: success flagged with 1 prints "updateReviewState_result(Success: 1)". If Rhe is
      /// also set, it follows after a comma.
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("updateReviewState_result(");
        bool __first = true;
        if (__isset.success) {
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

      public struct Isset {
        public bool success;
        public bool rhe;
      }
    }

    /// <summary>
    /// Request for updateLikeState, with the same layout as the review request: header as field 1
    /// and an int as field 2.
    /// </summary>
    public class updateLikeState_args : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      private HeaderP _headerP;
      private int _id;

      /// <summary>
      /// Flags that let Write tell an unset Id from an Id explicitly set to 0.
      /// </summary>
      public RainbowHeroesService.updateLikeState_args.Isset __isset;
      public HeaderP HeaderP {
        get {
          return _headerP;
        }
        set {
          __isset.headerP = true;
          this._headerP = value;
        }
      }

      public int Id {
        get {
          return _id;
        }
        set {
          __isset.id = true;
          this._id = value;
        }
      }

      /// <summary>
      /// Reads fields until Stop. Ids other than 1 and 2, or those ids with the wrong wire type,
      /// are skipped without touching the instance.
      /// </summary>
      public void Read (Thrift.Protocol.TProtocol iprot) {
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
                this.HeaderP = new HeaderP();
                this.HeaderP.Read(iprot);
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
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes the header and id as independent optional fields, then the Stop marker that the
      /// reader's loop waits for.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("updateLikeState_args");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (this.HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          this.HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // A flagged id is written even when it is 0 or negative.
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Shows only the flagged fields, joined by ", " through the __first check.
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("updateLikeState_args(");
        bool __first = true;
        if (this.HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(this.HeaderP== null ? "<null>" : this.HeaderP.ToString());
        }
        if (__isset.id) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Id: ");
          __sb.Append(Id);
        }
        __sb.Append(")");
        return __sb.ToString();
      }

      public struct Isset {
        public bool headerP;
        public bool id;
      }
    }

    /// <summary>
    /// Reply of updateLikeState: an sbyte success as field 0 or an RHException as field 1.
    /// </summary>
    public class updateLikeState_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      private sbyte _success;
      private RHException _rhe;

      public RainbowHeroesService.updateLikeState_result.Isset __isset;
      public sbyte Success {
        get {
          return _success;
        }
        set {
          __isset.success = true;
          this._success = value;
        }
      }

      public RHException Rhe {
        get {
          return _rhe;
        }
        set {
          __isset.rhe = true;
          this._rhe = value;
        }
      }

      /// <summary>
      /// Field 0 must arrive as Byte and field 1 as Struct; mismatched types are skipped to keep
      /// the stream aligned.
      /// </summary>
      public void Read (Thrift.Protocol.TProtocol iprot) {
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
              if (field.Type == Thrift.Protocol.TType.Byte) {
                Success = iprot.ReadByte();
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
      /// Success, when flagged, always wins over Rhe, since only one branch of the if/else-if can
      /// write.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("updateLikeState_result");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.success) {
          field.Name = "Success";
          field.Type = Thrift.Protocol.TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (__isset.rhe) {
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
      /// Success is printed whenever flagged, and Rhe only when flagged and non-null.
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("updateLikeState_result(");
        bool __first = true;
        if (__isset.success) {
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

      public struct Isset {
        public bool success;
        public bool rhe;
      }
    }

    /// <summary>
    /// Request for requestDailyBonusReward, carrying the common header as field 1 and an int as
    /// field 2.
    /// </summary>
    public class requestDailyBonusReward_args : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      private HeaderP _headerP;
      private int _id;

      public RainbowHeroesService.requestDailyBonusReward_args.Isset __isset;
      public HeaderP HeaderP {
        get {
          return _headerP;
        }
        set {
          __isset.headerP = true;
          this._headerP = value;
        }
      }

      public int Id {
        get {
          return _id;
        }
        set {
          __isset.id = true;
          this._id = value;
        }
      }

      /// <summary>
      /// Reading the same id twice overwrites the earlier value. For example, two I32 field 2
      /// entries of 3 then 4 leave Id = 4.
      /// </summary>
      public void Read (Thrift.Protocol.TProtocol iprot) {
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
                this.HeaderP = new HeaderP();
                this.HeaderP.Read(iprot);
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
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes the two optional request fields in id order and then Stop. With neither flag set,
      /// only the empty struct frame goes out.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("requestDailyBonusReward_args");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (this.HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          this.HeaderP.Write(oprot);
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
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Example: both fields unset gives "requestDailyBonusReward_args()", since nothing passes
      /// the flag checks.
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("requestDailyBonusReward_args(");
        bool __first = true;
        if (this.HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(this.HeaderP== null ? "<null>" : this.HeaderP.ToString());
        }
        if (__isset.id) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Id: ");
          __sb.Append(Id);
        }
        __sb.Append(")");
        return __sb.ToString();
      }

      public struct Isset {
        public bool headerP;
        public bool id;
      }
    }

    /// <summary>
    /// Reply of requestDailyBonusReward: an int list as field 0 or an RHException as field 1.
    /// </summary>
    public class requestDailyBonusReward_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      private System.Collections.Generic.List<int> _success;
      private RHException _rhe;

      public RainbowHeroesService.requestDailyBonusReward_result.Isset __isset;
      public System.Collections.Generic.List<int> Success {
        get {
          return _success;
        }
        set {
          __isset.success = true;
          this._success = value;
        }
      }

      public RHException Rhe {
        get {
          return _rhe;
        }
        set {
          __isset.rhe = true;
          this._rhe = value;
        }
      }

      /// <summary>
      /// Reads the reply. Field 0 rebuilds the list from its header count, and field 1 builds a new
      /// RHException.
      /// </summary>
      public void Read (Thrift.Protocol.TProtocol iprot) {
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
                  // A new list replaces any earlier one, and each element is appended in stream
                  // order, so the order in the list matches the order on the wire.
                  Success = new System.Collections.Generic.List<int>();
                  Thrift.Protocol.TList _list39 = iprot.ReadListBegin();
                  for( int _i40 = 0; _i40 < _list39.Count; ++_i40) {
                    int _elem41;
                    _elem41 = iprot.ReadI32();
                    Success.Add(_elem41);
                  }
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
      /// If success is flagged, nothing else is tried, even when the list is null and Rhe is set.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("requestDailyBonusReward_result");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              // An empty list still writes a header with count 0, so the reader gets an empty,
              // flagged Success rather than a missing field.
              oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Success.Count));
              foreach (int _iter42 in Success)            {
                oprot.WriteI32(_iter42);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (__isset.rhe) {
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
      /// Lists and exceptions appear only when flagged and non-null, each prefixed by its name.
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("requestDailyBonusReward_result(");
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
        __sb.Append(")");
        return __sb.ToString();
      }

      public struct Isset {
        public bool success;
        public bool rhe;
      }
    }

    /// <summary>
    /// Request for inviteFriends: header as field 1, an int as field 2, and a list of strings as
    /// field 3.
    /// </summary>
    public class inviteFriends_args : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Backing list for InviteTokens. It is null until assigned, and Write then leaves field 3
      /// out.
      /// </summary>
      private System.Collections.Generic.List<string> _inviteTokens;

      public RainbowHeroesService.inviteFriends_args.Isset __isset;
      public HeaderP HeaderP {
        get {
          return _headerP;
        }
        set {
          __isset.headerP = true;
          this._headerP = value;
        }
      }

      public int Id {
        get {
          return _id;
        }
        set {
          __isset.id = true;
          this._id = value;
        }
      }

      /// <summary>
      /// The getter returns the stored list itself, so items added through it after assignment are
      /// sent by Write.
      /// </summary>
      public System.Collections.Generic.List<string> InviteTokens {
        get {
          return _inviteTokens;
        }
        set {
          __isset.inviteTokens = true;
          this._inviteTokens = value;
        }
      }

      public void Read (Thrift.Protocol.TProtocol iprot) {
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
                this.HeaderP = new HeaderP();
                this.HeaderP.Read(iprot);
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
              if (field.Type == Thrift.Protocol.TType.List) {
                {
                  // Field 3 always yields a fresh list, discarding any tokens the instance held
                  // before.
                  InviteTokens = new System.Collections.Generic.List<string>();
                  Thrift.Protocol.TList _list43 = iprot.ReadListBegin();
                  // Example: a String list header with Count 2 leads to two ReadString calls,
                  // giving InviteTokens with two entries in wire order.
                  for( int _i44 = 0; _i44 < _list43.Count; ++_i44) {
                    string _elem45;
                    _elem45 = iprot.ReadString();
                    InviteTokens.Add(_elem45);
                  }
                  iprot.ReadListEnd();
                }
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

      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("inviteFriends_args");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (this.HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = Thrift.Protocol.TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          this.HeaderP.Write(oprot);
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
        // Requires both a non-null list and its flag. A flagged empty list writes header count 0
        // and no strings.
        if (InviteTokens != null && __isset.inviteTokens) {
          field.Name = "inviteTokens";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            // Declares String as the element type and the current count, which the reader uses to
            // know how many strings follow.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, InviteTokens.Count));
            foreach (string _iter46 in InviteTokens)            {
              oprot.WriteString(_iter46);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("inviteFriends_args(");
        bool __first = true;
        if (this.HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(this.HeaderP== null ? "<null>" : this.HeaderP.ToString());
        }
        if (__isset.id) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Id: ");
          __sb.Append(Id);
        }
        // Printed only when flagged and non-null, after any header and id, which keeps id order.
        if (InviteTokens != null && __isset.inviteTokens) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("InviteTokens: ");
          __sb.Append(InviteTokens);
        }
        __sb.Append(")");
        return __sb.ToString();
      }

      /// <summary>
      /// One flag per request field, including the list.
      /// </summary>
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool inviteTokens;
      }
    }

    /// <summary>
    /// Reply of inviteFriends: an int list as field 0 or an RHException as field 1.
    /// </summary>
    public class inviteFriends_result : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      private System.Collections.Generic.List<int> _success;
      private RHException _rhe;

      public RainbowHeroesService.inviteFriends_result.Isset __isset;
      public System.Collections.Generic.List<int> Success {
        get {
          return _success;
        }
        set {
          __isset.success = true;
          this._success = value;
        }
      }

      public RHException Rhe {
        get {
          return _rhe;
        }
        set {
          __isset.rhe = true;
          this._rhe = value;
        }
      }

      /// <summary>
      /// Fills Success or Rhe from the stream, and leaves both untouched if neither field arrives
      /// before Stop.
      /// </summary>
      public void Read (Thrift.Protocol.TProtocol iprot) {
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
                  // The list is allocated before the header is read, so Success is flagged and
                  // non-null even for a zero-count list.
                  Success = new System.Collections.Generic.List<int>();
                  Thrift.Protocol.TList _list47 = iprot.ReadListBegin();
                  for( int _i48 = 0; _i48 < _list47.Count; ++_i48) {
                    int _elem49;
                    _elem49 = iprot.ReadI32();
                    Success.Add(_elem49);
                  }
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
      /// Writes at most one of the two reply fields, with success taking precedence over Rhe.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("inviteFriends_result");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        if (__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = Thrift.Protocol.TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Success.Count));
              foreach (int _iter50 in Success)            {
                oprot.WriteI32(_iter50);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (__isset.rhe) {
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
      /// Rhe is shown through its own ToString, and Success only when the list is non-null.
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("inviteFriends_result(");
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
        __sb.Append(")");
        return __sb.ToString();
      }

      public struct Isset {
        public bool success;
        public bool rhe;
      }
    }

    public partial class loadInvitedFriends_args : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {
      /// <summary>
      /// Request header for loadInvitedFriends. As in the other request structures, it is sent as
      /// field 1 only when non-null and flagged.
      /// </summary>
      private HeaderP _headerP;
      private int _id;

      /// <summary>
      /// Raised by the two setters below and read by Write and ToString.
      /// </summary>
      public RainbowHeroesService.loadInvitedFriends_args.Isset __isset;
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

      /// <summary>
      /// Declared ahead of Read here, and member order in a C# class has no effect on behaviour.
      /// </summary>
      public struct Isset {
        public bool headerP;
        public bool id;
      }

      /// <summary>
      /// Reads fields until Stop, accepting a Struct under id 1 and an I32 under id 2 and skipping
      /// everything else.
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
                // Goes through the property setter, so the header flag is raised before the nested
                // Read fills the new object.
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
            default: 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes the header and id in id order, each only when flagged, then the Stop marker.
      /// </summary>
      public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("loadInvitedFriends_args");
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
        // The flag alone decides here, so an id of 0 set explicitly is still sent.
        if (__isset.id) {
          field.Name = "id";
          field.Type = Thrift.Protocol.TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Example: HeaderP set and Id unset prints "loadInvitedFriends_args(HeaderP: " followed by
      /// the header's own text and ")".
      /// </summary>
      public override string ToString() {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("loadInvitedFriends_args(");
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
        __sb.Append(")");
        return __sb.ToString();
      }
    }
  }
}
