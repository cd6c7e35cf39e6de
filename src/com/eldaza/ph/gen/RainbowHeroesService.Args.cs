/*
 * Defines the argument and reply structs for each call of the enclosing partial service class, and
 * each one encodes and decodes itself over a Thrift TProtocol. Every struct keeps its values in
 * private fields behind properties. Each setter also raises a matching flag in a public Isset
 * struct, and Write, Read and ToString consult those flags to decide which fields exist. Write
 * emits a struct header, then one field per flagged (and, for references, non-null) value in
 * ascending field ID order, then a stop marker and the struct end. Read walks field headers until
 * the stop marker, dispatching on field ID and checking the wire type, and skips anything it does
 * not expect so the stream stays aligned. Argument structs number their fields from 1, while reply
 * structs put Success at ID 0 and Rhe at ID 1 and write at most one of them.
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
  public partial class RainbowHeroesService {
    /// <summary>
    /// Argument struct with a single optional field, AppVersion, sent as field ID 1 with wire type
    /// String; unlike most argument structs further down, it carries no HeaderP and no Id.
    /// </summary>
    public class loadServerDateTime_args : TAbstractBase, TBase
    {
      /// <summary>
      /// Backing field that stays null until the property setter or Read assigns it; a null value
      /// is never written, even when its flag is raised.
      /// </summary>
      private string _appVersion;

      public string AppVersion
      {
        get
        {
          return _appVersion;
        }
        set
        {
          // The flag is raised whatever value arrives, so assigning null still marks the field
          // present; Write and ToString therefore test for null as well as the flag.
          __isset.appVersion = true;
          this._appVersion = value;
        }
      }

      /// <summary>
      /// Public and mutable, so outside code can raise or clear a flag directly; Write relies on
      /// these flags, not on the stored values, to decide which fields exist.
      /// </summary>
      public Isset __isset;
      /// <summary>
      /// Marks the flag struct for .NET runtime serialization, so it can be serialized together
      /// with the object that contains it.
      /// </summary>
      [Serializable]
      public struct Isset {
        public bool appVersion;
      }

      /// <summary>
      /// Every flag starts false and AppVersion starts null, so writing a fresh instance yields
      /// only the struct header, the stop marker and the struct end.
      /// </summary>
      public loadServerDateTime_args() {
      }

      /// <summary>
      /// Expects the protocol to be positioned at the start of this struct; on return it has
      /// consumed everything through the struct end, including any fields it skipped.
      /// </summary>
      public void Read (TProtocol iprot)
      {
        // Pairs with ReadStructEnd at the bottom; every field between the two is consumed by the
        // loop.
        iprot.ReadStructBegin();
        // Makes one pass per field header, in whatever order the sender used; only a header whose
        // type is Stop leaves the loop.
        while (true)
        {
          TField field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          // Dispatch uses the numeric field ID and never the name, so renaming the property has no
          // effect on the wire, while changing the case label would stop existing peers' field 1
          // from being recognized.
          switch (field.ID)
          {
            case 1:
              // If a peer sends field 1 with some other wire type, the value is skipped instead of
              // misread, and AppVersion keeps whatever it held before.
              if (field.Type == TType.String) {
                // Assigning through the property rather than the backing field raises
                // __isset.appVersion, so a value received here is written out again by Write.
                AppVersion = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown IDs are consumed and dropped, which keeps the stream aligned on the next
            // header when the sender knows more fields than this class does.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Runs after every non-stop field, skipped ones included, so each ReadFieldBegin at the
          // top of the loop is balanced.
          iprot.ReadFieldEnd();
        }
        // Nothing resets flags or values before or after the loop; reading into an instance that
        // already holds data keeps the earlier values for fields absent this time.
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Emits the struct header, then field 1 when it is flagged and non-null, then the stop
      /// marker that Read's loop waits for, then the struct end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadServerDateTime_args");
        oprot.WriteStructBegin(struc);
        // One local TField serves every field in the method; its Name, Type and ID are overwritten
        // before each WriteFieldBegin.
        TField field = new TField();
        // Both tests are needed: the flag records that a value was assigned, and the null test
        // keeps a flagged null from reaching WriteString.
        if (AppVersion != null && __isset.appVersion) {
          field.Name = "appVersion";
          field.Type = TType.String;
          // This ID must match case 1 in Read, which dispatches on the number alone and never
          // looks at the name.
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AppVersion);
          oprot.WriteFieldEnd();
        }
        // Without this marker a reader would go on requesting field headers past the end of the
        // struct.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With nothing set the text is "loadServerDateTime_args()"; with AppVersion set to "1.2" it
      /// is "loadServerDateTime_args(AppVersion: 1.2)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadServerDateTime_args(");
        // Records whether anything has been appended yet, so separators appear only between
        // entries.
        bool __first = true;
        if (AppVersion != null && __isset.appVersion) {
          // The first appended entry gets no leading comma, and every later entry is preceded by
          // ", ".
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("AppVersion: ");
          __sb.Append(AppVersion);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding either an int Success at field ID 0 (wire type I32) or an RHException
    /// at field ID 1; Write sends at most one of the two.
    /// </summary>
    public class loadServerDateTime_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Value-type slot that reads 0 until assigned; only __isset.success tells a real 0 apart
      /// from an unset value.
      /// </summary>
      private int _success;
      /// <summary>
      /// Null until assigned or read; Read replaces it with a new instance instead of filling the
      /// one already held.
      /// </summary>
      private RHException _rhe;

      public int Success
      {
        get
        {
          return _success;
        }
        set
        {
          // Setting Success flags it even when the value equals the default 0, so a deliberate 0
          // is still written.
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

      /// <summary>
      /// Both flags can be true in memory at the same time; Write then favors Success, while
      /// ToString shows both.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadServerDateTime_result() {
      }

      /// <summary>
      /// Both slots are optional on the wire; if a stream carries both IDs, both are read and both
      /// flags end up true.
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
            // ID 0 holds Success; reply structs use 0 for this slot, while argument structs start
            // their numbering at 1.
            case 0:
              if (field.Type == TType.I32) {
                // ReadI32 yields the full 32-bit signed range, the same range as int, so no
                // narrowing or overflow can happen here.
                Success = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                // A new RHException replaces any earlier object rather than merging into it.
                Rhe = new RHException();
                // RHException.Read consumes the nested struct through its own stop marker and
                // struct end before control returns to this loop.
                Rhe.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // IDs other than 0 and 1 are skipped, so a reply carrying extra fields still parses.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes at most one field: Success if flagged, otherwise Rhe if flagged and non-null,
      /// otherwise only the stop marker and the struct end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadServerDateTime_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // No null test is needed because an int cannot be null; a flagged 0 goes out as I32 0.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.I32;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // Reached only when Success is unflagged, so with Success set to 5 and Rhe also set, the
          // output carries only Success 5; a flagged but null Rhe produces an empty struct.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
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
      /// Unlike Write, this lists every present slot; with Success 5 and an Rhe set it prints both,
      /// as "loadServerDateTime_result(Success: 5, Rhe: ...)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadServerDateTime_result(");
        bool __first = true;
        // A flagged Success is printed even when it is 0, because an int has no null state to
        // test.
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
    }

    /// <summary>
    /// Argument struct with three optional fields: Type (UserIdType, ID 1), Source (string, ID 2)
    /// and Environment (EnvironmentType, ID 3); both enums go on the wire as I32 numbers.
    /// </summary>
    public class loadSession_args : TAbstractBase, TBase
    {
      /// <summary>
      /// Defaults to the enum value whose number is 0; that default is written only after the
      /// setter raises __isset.type.
      /// </summary>
      private UserIdType _type;
      private string _source;
      /// <summary>
      /// Follows the same pattern as Type: an enum whose number travels as I32 and whose presence
      /// is known only from its flag.
      /// </summary>
      private EnvironmentType _environment;

      public UserIdType Type
      {
        get
        {
          return _type;
        }
        set
        {
          __isset.type = true;
          this._type = value;
        }
      }

      public string Source
      {
        get
        {
          return _source;
        }
        set
        {
          __isset.source = true;
          this._source = value;
        }
      }

      public EnvironmentType Environment
      {
        get
        {
          return _environment;
        }
        set
        {
          __isset.environment = true;
          this._environment = value;
        }
      }

      /// <summary>
      /// One flag per argument; enum and string fields use the same mechanism, but only the string
      /// also needs a null check when writing.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool type;
        public bool source;
        public bool environment;
      }

      public loadSession_args() {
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
                // The I32 is cast straight to UserIdType; a C# enum cast accepts any int, so a
                // number with no named member is stored unchanged.
                Type = (UserIdType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                // ReadString is paired with the String type check above; a Source sent with any
                // other type leaves Source unset.
                Source = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Same cast as field 1: receiving 7 when no member equals 7 still stores 7, and
                // the enum's ToString then shows "7" rather than a name.
                Environment = (EnvironmentType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Fields with IDs outside 1 to 3 are consumed and dropped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Emits the flagged fields in ascending ID order, 1 then 2 then 3, converting each enum to
      /// its underlying int.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadSession_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A value-type field needs only its flag, since it cannot be null.
        if (__isset.type) {
          field.Name = "type";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // The int cast puts the enum's number on the wire; Read reverses it with the opposite
          // cast, so a round trip preserves even unnamed values.
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        // Source is a reference, so it must be non-null as well as flagged before it is written.
        if (Source != null && __isset.source) {
          field.Name = "source";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Source);
          oprot.WriteFieldEnd();
        }
        if (__isset.environment) {
          field.Name = "environment";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Environment);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Enums print through their own ToString, so a named value shows its name and an unnamed one
      /// its number; with only Source "abc" set, the text is "loadSession_args(Source: abc)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadSession_args(");
        bool __first = true;
        if (__isset.type) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Type: ");
          __sb.Append(Type);
        }
        if (Source != null && __isset.source) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Source: ");
          __sb.Append(Source);
        }
        if (__isset.environment) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Environment: ");
          __sb.Append(Environment);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct carrying a HeaderP at field ID 0 or an RHException at field ID 1.
    /// </summary>
    public class loadSession_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Struct-valued Success; unlike the int reply above it can be null, so Write checks it
      /// before delegating to it.
      /// </summary>
      private HeaderP _success;
      private RHException _rhe;

      public HeaderP Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadSession_result() {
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
            case 0:
              if (field.Type == TType.Struct) {
                // A fresh HeaderP is allocated and then filled by its own Read, which consumes the
                // whole nested struct.
                Success = new HeaderP();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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

      /// <summary>
      /// Writes Success when flagged and non-null, Rhe when only Rhe is flagged and non-null, and
      /// otherwise an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadSession_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (this.__isset.success) {
          // The flag alone picks the branch, so when Success is flagged but null nothing is
          // written and Rhe is not considered, even if it is set.
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.Struct;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            // Success.Write emits HeaderP's own header, fields, stop marker and end between this
            // field's begin and end markers.
            Success.Write(oprot);
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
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
      /// Nested structs appear through their own ToString; a flagged HeaderP prints as
      /// "loadSession_result(Success: " followed by HeaderP's text and a closing parenthesis.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadSession_result(");
        bool __first = true;
        // Both the flag and a non-null value are needed before Success is printed.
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

    /// <summary>
    /// Argument struct with Type (UserIdType, ID 1), PlatformType (ID 2) and SocialPlatformId
    /// (string, ID 3); it carries no HeaderP.
    /// </summary>
    public class saveNewUser_args : TAbstractBase, TBase
    {
      private UserIdType _type;
      /// <summary>
      /// Holds the enum's zero value until the setter stores something and flags it.
      /// </summary>
      private PlatformType _platformType;
      private string _socialPlatformId;

      public UserIdType Type
      {
        get
        {
          return _type;
        }
        set
        {
          __isset.type = true;
          this._type = value;
        }
      }

      /// <summary>
      /// The property has the same name as its enum type; C# resolves each use by context, as the
      /// type inside casts and as the property in assignments.
      /// </summary>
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

      public string SocialPlatformId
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

      /// <summary>
      /// Three independent flags; any subset may be set, and exactly that subset is written.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool type;
        public bool platformType;
        public bool socialPlatformId;
      }

      public saveNewUser_args() {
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
                // The cast stores any received int, whether or not UserIdType names it.
                Type = (UserIdType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // PlatformType on the left is the property and PlatformType inside the cast is the
                // enum type, so this assignment raises __isset.platformType.
                PlatformType = (PlatformType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                // Field 3 is accepted only when its wire type is String; anything else under ID 3
                // is skipped.
                SocialPlatformId = iprot.ReadString();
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

      /// <summary>
      /// Writes fields 1, 2 and 3 in order, each only when flagged, and field 3 only when it is
      /// also non-null.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("saveNewUser_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.type) {
          field.Name = "type";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // The enum's underlying number is written, so a UserIdType member whose value is 2 goes
          // out as I32 2.
          oprot.WriteI32((int)Type);
          oprot.WriteFieldEnd();
        }
        if (__isset.platformType) {
          field.Name = "platformType";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)PlatformType);
          oprot.WriteFieldEnd();
        }
        // A flagged null SocialPlatformId is left out without notice, so Read on the other side
        // leaves its flag false.
        if (SocialPlatformId != null && __isset.socialPlatformId) {
          field.Name = "socialPlatformId";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SocialPlatformId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Produces text listing only flagged fields, separated by ", ", for example
      /// "saveNewUser_args(Type: ..., PlatformType: ...)" when the string is unset.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("saveNewUser_args(");
        bool __first = true;
        if (__isset.type) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Type: ");
          __sb.Append(Type);
        }
        if (__isset.platformType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("PlatformType: ");
          __sb.Append(PlatformType);
        }
        if (SocialPlatformId != null && __isset.socialPlatformId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("SocialPlatformId: ");
          __sb.Append(SocialPlatformId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a NewUserP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class saveNewUser_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Nullable struct reference; only Read or the setter gives it a value.
      /// </summary>
      private NewUserP _success;
      private RHException _rhe;

      public NewUserP Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public saveNewUser_result() {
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
            case 0:
              if (field.Type == TType.Struct) {
                // NewUserP is constructed here and populated from the stream through its own Read.
                Success = new NewUserP();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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

      /// <summary>
      /// Sends at most one field: Success takes precedence, and Rhe is written only when Success is
      /// unflagged.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("saveNewUser_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (this.__isset.success) {
          // A flagged null Success writes nothing, so the peer reads a reply with neither slot
          // present.
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.Struct;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            Success.Write(oprot);
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          // Rhe is reached only with Success unflagged, and is still skipped when it is null.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("saveNewUser_result(");
        bool __first = true;
        // Both slots are printed when both are present and non-null, even though Write would send
        // only Success.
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

    /// <summary>
    /// Argument struct with a HeaderP (struct, ID 1), an Id (I32, ID 2) and a SocialPlatformId
    /// (string, ID 3); this HeaderP-then-Id opening recurs in most argument structs that follow.
    /// </summary>
    public class isFacebookIdLinked_args : TAbstractBase, TBase
    {
      /// <summary>
      /// Nested struct reference; Write delegates its body to HeaderP.Write, and Read builds a new
      /// one for each occurrence of field 1.
      /// </summary>
      private HeaderP _headerP;
      /// <summary>
      /// Int argument; 0 is a legal value that is written only if the setter flagged it.
      /// </summary>
      private int _id;
      private string _socialPlatformId;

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

      public string SocialPlatformId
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

      /// <summary>
      /// Tracks the three arguments separately, so HeaderP can be absent while Id and
      /// SocialPlatformId are sent.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool socialPlatformId;
      }

      public isFacebookIdLinked_args() {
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
              if (field.Type == TType.Struct) {
                // If field 1 appears twice on the wire, the second occurrence builds another
                // HeaderP that replaces the first.
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // The I32 covers the whole int range; for example −1 on the wire becomes Id −1
                // with its flag raised.
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                SocialPlatformId = iprot.ReadString();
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

      /// <summary>
      /// Fields go out in ID order 1, 2, 3; a reference field is written only when flagged and
      /// non-null, the int whenever it is flagged.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("isFacebookIdLinked_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // HeaderP.Write writes the nested struct in full, its own stop marker included, between
          // this field's begin and end markers.
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // An Id that was never assigned is left off the wire entirely rather than sent as 0.
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (SocialPlatformId != null && __isset.socialPlatformId) {
          field.Name = "socialPlatformId";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SocialPlatformId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Nested HeaderP text comes from HeaderP.ToString, and Id prints as a decimal integer.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("isFacebookIdLinked_args(");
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
        if (SocialPlatformId != null && __isset.socialPlatformId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("SocialPlatformId: ");
          __sb.Append(SocialPlatformId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with a signed byte Success at ID 0 (wire type Byte) or an RHException at ID 1.
    /// </summary>
    public class isFacebookIdLinked_result : TAbstractBase, TBase
    {
      /// <summary>
      /// An sbyte holds −128 to 127; the wire byte is taken as signed, so a raw byte of 200 arrives
      /// as −56.
      /// </summary>
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public isFacebookIdLinked_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // ReadByte already yields an sbyte, matching the property type without a cast.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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

      /// <summary>
      /// Success wins over Rhe when both are flagged, and neither is written when neither is
      /// flagged.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("isFacebookIdLinked_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          // The value keeps its sign bit on the wire, so −1 is sent as the byte 0xFF and read back
          // as −1.
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // Only considered when Success is unflagged; a null Rhe still yields an empty reply
          // body.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("isFacebookIdLinked_result(");
        bool __first = true;
        // Prints Success as a decimal number whenever it is flagged, 0 included.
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
    }

    /// <summary>
    /// Argument struct with the same layout as the one above it, HeaderP at ID 1, Id at ID 2 and
    /// SocialPlatformId (string) at ID 3, under its own struct name.
    /// </summary>
    public class saveFacebookConnectInfo_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Reference field that is null until set; a null value never reaches WriteString, even when
      /// flagged.
      /// </summary>
      private string _socialPlatformId;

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

      public string SocialPlatformId
      {
        get
        {
          return _socialPlatformId;
        }
        set
        {
          // Raises the flag for any assignment, null included; a flagged null is then left out by
          // Write, while an empty string is still written.
          __isset.socialPlatformId = true;
          this._socialPlatformId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool socialPlatformId;
      }

      public saveFacebookConnectInfo_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // Assigned through the property, so Id becomes present for Write and ToString.
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                // A type mismatch on field 3 leaves SocialPlatformId untouched, keeping any value
                // it held before.
                SocialPlatformId = iprot.ReadString();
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

      /// <summary>
      /// Puts the struct name "saveFacebookConnectInfo_args" in the header; field names and IDs
      /// match the sibling struct above.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("saveFacebookConnectInfo_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // Both non-null and flagged are required before field 3 is sent.
        if (SocialPlatformId != null && __isset.socialPlatformId) {
          field.Name = "socialPlatformId";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(SocialPlatformId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Id 42 and SocialPlatformId "x" set, the text is "saveFacebookConnectInfo_args(Id: 42,
      /// SocialPlatformId: x)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("saveFacebookConnectInfo_args(");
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
        if (SocialPlatformId != null && __isset.socialPlatformId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("SocialPlatformId: ");
          __sb.Append(SocialPlatformId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class saveFacebookConnectInfo_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public saveFacebookConnectInfo_result() {
      }

      /// <summary>
      /// Both IDs are read when present; nothing here requires that only one of them appears.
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
            case 0:
              if (field.Type == TType.Byte) {
                // The Byte type check must pass; a Success sent as I32 is skipped and its flag
                // stays false.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("saveFacebookConnectInfo_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // With Success flagged, the Rhe branch is never evaluated.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // Rhe must be non-null as well as flagged to be written.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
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
      /// With only Success set to 1, the text is "saveFacebookConnectInfo_result(Success: 1)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("saveFacebookConnectInfo_result(");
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
    }

    /// <summary>
    /// Argument struct with HeaderP (ID 1), Id (ID 2) and DeviceToken (string, ID 3).
    /// </summary>
    public class saveDeviceToken_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Plain string slot; this struct places no length or format limit on it.
      /// </summary>
      private string _deviceToken;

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

      public string DeviceToken
      {
        get
        {
          return _deviceToken;
        }
        set
        {
          // The flag is raised on every assignment, including null.
          __isset.deviceToken = true;
          this._deviceToken = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool deviceToken;
      }

      public saveDeviceToken_args() {
      }

      /// <summary>
      /// Consumes fields until the stop marker, dispatching IDs 1 to 3 and skipping all others.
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
              if (field.Type == TType.Struct) {
                // A HeaderP field on the wire always yields a new object, and any HeaderP
                // reference this instance held before is dropped.
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                // The string is taken as ReadString returns it and stored through the setter,
                // which flags it.
                DeviceToken = iprot.ReadString();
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

      /// <summary>
      /// Writes HeaderP, Id and DeviceToken in ID order, leaving out any that are unflagged or, for
      /// references, null.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("saveDeviceToken_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // DeviceToken is written only when it is non-null and flagged.
        if (DeviceToken != null && __isset.deviceToken) {
          field.Name = "deviceToken";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(DeviceToken);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With only Id 7 set, the text is "saveDeviceToken_args(Id: 7)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("saveDeviceToken_args(");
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
        if (DeviceToken != null && __isset.deviceToken) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("DeviceToken: ");
          __sb.Append(DeviceToken);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with a signed byte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class saveDeviceToken_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Zero until assigned; a flagged 0 and an unset field differ only in __isset.success.
      /// </summary>
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public saveDeviceToken_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // Consumes one byte value; with the wrong wire type, control goes to Skip instead.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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

      /// <summary>
      /// A Success that was set is always written, and any Rhe is then left out of the output.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("saveDeviceToken_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // A null Rhe with its flag raised yields an empty reply body.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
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
      /// Prints "saveDeviceToken_result()" when neither slot is present.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("saveDeviceToken_result(");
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
    }

    /// <summary>
    /// Argument struct with four optional fields: HeaderP (ID 1), Id (ID 2), IpAddress (string, ID
    /// 3) and OsVersion (string, ID 4).
    /// </summary>
    public class loadUser_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// String slot that is neither parsed nor validated here; whatever string is assigned or read
      /// is carried unchanged.
      /// </summary>
      private string _ipAddress;
      /// <summary>
      /// A second string slot, carried the same way under ID 4.
      /// </summary>
      private string _osVersion;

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

      public string IpAddress
      {
        get
        {
          return _ipAddress;
        }
        set
        {
          __isset.ipAddress = true;
          this._ipAddress = value;
        }
      }

      public string OsVersion
      {
        get
        {
          return _osVersion;
        }
        set
        {
          __isset.osVersion = true;
          this._osVersion = value;
        }
      }

      /// <summary>
      /// Four flags matching the four fields; each is raised only by its own setter.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool ipAddress;
        public bool osVersion;
      }

      public loadUser_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                // Field 3 is read as a plain string; no address parsing happens in this struct.
                IpAddress = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                // Field 4 also requires the String type; on a mismatch it is skipped and OsVersion
                // keeps its previous value.
                OsVersion = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // IDs beyond 4 are consumed and ignored.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Emits fields 1 to 4 in order; each string goes out only when it is both flagged and
      /// non-null.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadUser_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (IpAddress != null && __isset.ipAddress) {
          field.Name = "ipAddress";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(IpAddress);
          oprot.WriteFieldEnd();
        }
        // OsVersion comes last, after IpAddress, matching its higher ID.
        if (OsVersion != null && __isset.osVersion) {
          field.Name = "osVersion";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OsVersion);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Id 3 and OsVersion "14" set, the text is "loadUser_args(Id: 3, OsVersion: 14)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadUser_args(");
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
        if (IpAddress != null && __isset.ipAddress) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("IpAddress: ");
          __sb.Append(IpAddress);
        }
        if (OsVersion != null && __isset.osVersion) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OsVersion: ");
          __sb.Append(OsVersion);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a UserP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadUser_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Null until set; Write checks it for null after the flag has already selected the branch.
      /// </summary>
      private UserP _success;
      private RHException _rhe;

      public UserP Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadUser_result() {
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
            case 0:
              if (field.Type == TType.Struct) {
                // Each read allocates a new UserP, so an object from an earlier Read is not
                // reused.
                Success = new UserP();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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

      /// <summary>
      /// Success first, and Rhe only as a fallback, each subject to its own null test.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadUser_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (this.__isset.success) {
          // A flagged but null Success writes nothing and also shuts out Rhe.
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.Struct;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            Success.Write(oprot);
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadUser_result(");
        bool __first = true;
        // UserP's own ToString supplies the nested text.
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

    /// <summary>
    /// Argument struct with six optional fields: HeaderP (1), Id (2), Language as I32 (3), and
    /// three sbyte values BgmOn (4), EfmOn (5) and IntroPlayed (6), each sent with wire type Byte.
    /// </summary>
    public class updateUserSettings_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Plain int rather than an enum, so Read and Write apply no cast, and no set of allowed
      /// values is defined here.
      /// </summary>
      private int _language;
      /// <summary>
      /// sbyte slot carried as a single Byte on the wire; this struct gives no meaning to
      /// particular values.
      /// </summary>
      private sbyte _bgmOn;
      /// <summary>
      /// Same one-byte encoding as BgmOn, under ID 5.
      /// </summary>
      private sbyte _efmOn;
      /// <summary>
      /// Same one-byte encoding again, under ID 6.
      /// </summary>
      private sbyte _introPlayed;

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

      public int Language
      {
        get
        {
          return _language;
        }
        set
        {
          __isset.language = true;
          this._language = value;
        }
      }

      public sbyte BgmOn
      {
        get
        {
          return _bgmOn;
        }
        set
        {
          __isset.bgmOn = true;
          this._bgmOn = value;
        }
      }

      public sbyte EfmOn
      {
        get
        {
          return _efmOn;
        }
        set
        {
          __isset.efmOn = true;
          this._efmOn = value;
        }
      }

      public sbyte IntroPlayed
      {
        get
        {
          return _introPlayed;
        }
        set
        {
          __isset.introPlayed = true;
          this._introPlayed = value;
        }
      }

      /// <summary>
      /// Six independent flags, so any subset of the settings can be sent; fields left unset are
      /// not written at all.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool language;
        public bool bgmOn;
        public bool efmOn;
        public bool introPlayed;
      }

      public updateUserSettings_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Language arrives as I32 and is stored without any range check.
                Language = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Byte) {
                // Fields 4 to 6 are read with ReadByte; each must arrive with wire type Byte or it
                // is skipped.
                BgmOn = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Byte) {
                EfmOn = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.Byte) {
                // The last known ID; anything above 6 reaches the default branch.
                IntroPlayed = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Unknown fields are skipped, so a peer sending a seventh setting does not break this
            // read.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes up to six fields in ID order 1 to 6; only HeaderP needs a null test, since the
      /// other five are value types.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("updateUserSettings_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.language) {
          field.Name = "language";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Language);
          oprot.WriteFieldEnd();
        }
        // Byte fields go out through WriteByte, one byte each; BgmOn set to 1 becomes a single
        // byte with value 1.
        if (__isset.bgmOn) {
          field.Name = "bgmOn";
          field.Type = TType.Byte;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(BgmOn);
          oprot.WriteFieldEnd();
        }
        if (__isset.efmOn) {
          field.Name = "efmOn";
          field.Type = TType.Byte;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(EfmOn);
          oprot.WriteFieldEnd();
        }
        // IntroPlayed is written last, and only when flagged.
        if (__isset.introPlayed) {
          field.Name = "introPlayed";
          field.Type = TType.Byte;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(IntroPlayed);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Language 2 and BgmOn 0 set, the text is "updateUserSettings_args(Language: 2, BgmOn:
      /// 0)"; a flagged 0 prints like any other value.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateUserSettings_args(");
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
        if (__isset.language) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Language: ");
          __sb.Append(Language);
        }
        if (__isset.bgmOn) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("BgmOn: ");
          __sb.Append(BgmOn);
        }
        if (__isset.efmOn) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("EfmOn: ");
          __sb.Append(EfmOn);
        }
        if (__isset.introPlayed) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("IntroPlayed: ");
          __sb.Append(IntroPlayed);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class updateUserSettings_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public updateUserSettings_result() {
      }

      /// <summary>
      /// Reads until the stop marker; either or both of IDs 0 and 1 may be present.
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
            case 0:
              if (field.Type == TType.Byte) {
                // The sbyte is stored through the setter, raising __isset.success.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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

      /// <summary>
      /// Writes Success first if set, otherwise a flagged non-null Rhe, otherwise an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("updateUserSettings_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // Checked only after Success proved unflagged; a null here means nothing is written.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateUserSettings_result(");
        bool __first = true;
        // Success −1 prints as "updateUserSettings_result(Success: -1)".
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
    }

    /// <summary>
    /// Argument struct with only HeaderP (ID 1) and Id (ID 2).
    /// </summary>
    public class loadAssetState_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;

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
      /// Two flags, one per argument.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
      }

      public loadAssetState_args() {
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
              if (field.Type == TType.Struct) {
                // HeaderP's own fields are read by HeaderP.Read; this loop sees field 1 only as a
                // whole.
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // Any field other than 1 or 2 is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// With both values set, the body is field 1 (a struct), then field 2 (an I32), then the stop
      /// marker.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadAssetState_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With HeaderP unset and Id 5, the text is "loadAssetState_args(Id: 5)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadAssetState_args(");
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

    /// <summary>
    /// Reply struct holding an AssetStateP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadAssetState_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Null until set or read; Write and ToString both check for null.
      /// </summary>
      private AssetStateP _success;
      private RHException _rhe;

      public AssetStateP Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadAssetState_result() {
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
            case 0:
              if (field.Type == TType.Struct) {
                // A new AssetStateP is created for each field 0 and filled by its own Read.
                Success = new AssetStateP();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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

      /// <summary>
      /// Same precedence as the other replies: Success, then Rhe, never both.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadAssetState_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (this.__isset.success) {
          // A flagged null Success produces an empty body and blocks the Rhe branch.
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.Struct;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            Success.Write(oprot);
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadAssetState_result(");
        bool __first = true;
        // The nested text comes from AssetStateP.ToString.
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

    /// <summary>
    /// Argument struct with HeaderP (ID 1), Id (ID 2) and SocialPlatformIds, a list of strings (ID
    /// 3).
    /// </summary>
    public class loadFriends_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// The setter stores the list reference itself, not a copy, so changes made to that list
      /// after assignment appear in the next Write.
      /// </summary>
      private List<string> _socialPlatformIds;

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

      public List<string> SocialPlatformIds
      {
        get
        {
          return _socialPlatformIds;
        }
        set
        {
          __isset.socialPlatformIds = true;
          // Only the reference is assigned; the flag is raised even for an empty or null list.
          this._socialPlatformIds = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool socialPlatformIds;
      }

      public loadFriends_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              // Field 3 must arrive as a List; its elements are then read as strings.
              if (field.Type == TType.List) {
                {
                  // A new list is created before reading, so a list from an earlier read is
                  // replaced, and an empty wire list still leaves a non-null, empty, flagged list.
                  SocialPlatformIds = new List<string>();
                  // The list header supplies the element count that bounds the loop below.
                  TList _list5 = iprot.ReadListBegin();
                  // Runs exactly Count times; a count of 3 reads three strings in wire order.
                  for( int _i6 = 0; _i6 < _list5.Count; ++_i6)
                  {
                    string _elem7;
                    _elem7 = iprot.ReadString();
                    SocialPlatformIds.Add(_elem7);
                  }
                  // Balances ReadListBegin before the field end.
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
        TStruct struc = new TStruct("loadFriends_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // A null list is never written; an empty, non-null list is written as a list header with
        // count 0.
        if (SocialPlatformIds != null && __isset.socialPlatformIds) {
          field.Name = "socialPlatformIds";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            // The header declares element type String and the current Count; ["a", "b"] goes out
            // as header (String, 2), then "a", then "b".
            oprot.WriteListBegin(new TList(TType.String, SocialPlatformIds.Count));
            foreach (string _iter8 in SocialPlatformIds)
            {
              // Elements are written in list order, which Read restores on the other side.
              oprot.WriteString(_iter8);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadFriends_args(");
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
        // Appending a List calls List<T>.ToString, so the text shows the list's type name rather
        // than its elements.
        if (SocialPlatformIds != null && __isset.socialPlatformIds) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("SocialPlatformIds: ");
          __sb.Append(SocialPlatformIds);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a list of FriendP structs at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadFriends_result : TAbstractBase, TBase
    {
      /// <summary>
      /// List reference; null until set, and Read always creates a new list.
      /// </summary>
      private List<FriendP> _success;
      private RHException _rhe;

      public List<FriendP> Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadFriends_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  // The new list is allocated before any elements arrive; a count of 0 leaves it
                  // empty but flagged.
                  Success = new List<FriendP>();
                  TList _list9 = iprot.ReadListBegin();
                  for( int _i10 = 0; _i10 < _list9.Count; ++_i10)
                  {
                    FriendP _elem11;
                    // Each element is its own FriendP, filled by FriendP.Read, which consumes
                    // exactly one nested struct.
                    _elem11 = new FriendP();
                    _elem11.Read(iprot);
                    Success.Add(_elem11);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadFriends_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The Success list is written when flagged and non-null; an empty list still produces a
        // field with count 0.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              // The header declares Struct elements and the count, and each FriendP then writes
              // itself in full.
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (FriendP _iter12 in Success)
              {
                // Every element must be non-null, since Write is called on it directly.
                _iter12.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadFriends_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          // The list prints through List<T>.ToString, giving its type name rather than the FriendP
          // entries.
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

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2), IsEquipped as Bool (3) and Types, a list of 16-bit
    /// shorts (4).
    /// </summary>
    public class loadOwnedItems_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// A bool slot; false is a real value, sent only after the setter flags it.
      /// </summary>
      private bool _isEquipped;
      /// <summary>
      /// List of shorts, each within −32768 to 32767, carried as I16 list elements.
      /// </summary>
      private List<short> _types;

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

      public List<short> Types
      {
        get
        {
          return _types;
        }
        set
        {
          __isset.types = true;
          this._types = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool isEquipped;
        public bool types;
      }

      public loadOwnedItems_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                // ReadBool fills the value through the property, raising __isset.isEquipped.
                IsEquipped = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.List) {
                {
                  // Replaces any earlier Types list with a fresh one.
                  Types = new List<short>();
                  TList _list13 = iprot.ReadListBegin();
                  for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
                  {
                    short _elem15;
                    // Each element is read as I16 and added in wire order; a count of 2 with
                    // values 3 and 8 yields [3, 8].
                    _elem15 = iprot.ReadI16();
                    Types.Add(_elem15);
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
        TStruct struc = new TStruct("loadOwnedItems_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // A bool needs no null test; a flagged false is written as false.
        if (__isset.isEquipped) {
          field.Name = "isEquipped";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsEquipped);
          oprot.WriteFieldEnd();
        }
        if (Types != null && __isset.types) {
          field.Name = "types";
          field.Type = TType.List;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          {
            // The header declares I16 elements and the count, and each short follows in list
            // order.
            oprot.WriteListBegin(new TList(TType.I16, Types.Count));
            foreach (short _iter16 in Types)
            {
              oprot.WriteI16(_iter16);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadOwnedItems_args(");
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
        if (__isset.isEquipped) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("IsEquipped: ");
          __sb.Append(IsEquipped);
        }
        // Types prints via List<T>.ToString, showing its type name; IsEquipped prints as True or
        // False.
        if (Types != null && __isset.types) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Types: ");
          __sb.Append(Types);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a list of OwnedItemP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadOwnedItems_result : TAbstractBase, TBase
    {
      private List<OwnedItemP> _success;
      private RHException _rhe;

      public List<OwnedItemP> Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadOwnedItems_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  Success = new List<OwnedItemP>();
                  TList _list17 = iprot.ReadListBegin();
                  // The loop bound comes from the list header's count.
                  for( int _i18 = 0; _i18 < _list17.Count; ++_i18)
                  {
                    OwnedItemP _elem19;
                    _elem19 = new OwnedItemP();
                    // Each OwnedItemP reads its own nested struct before the next element starts.
                    _elem19.Read(iprot);
                    Success.Add(_elem19);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadOwnedItems_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The Success list comes first, and Rhe is used only when Success is unflagged.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (OwnedItemP _iter20 in Success)
              {
                // Elements must be non-null, and each one writes itself completely.
                _iter20.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadOwnedItems_result(");
        bool __first = true;
        // The list shows its type name, not the items.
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
    }

    /// <summary>
    /// Argument struct with only HeaderP (ID 1) and Id (ID 2).
    /// </summary>
    public class loadStageHistory_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;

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

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
      }

      public loadStageHistory_args() {
      }

      /// <summary>
      /// Dispatches IDs 1 and 2 and skips every other field.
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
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

      /// <summary>
      /// Writes at most two fields, then the stop marker.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("loadStageHistory_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With nothing set the text is "loadStageHistory_args()".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadStageHistory_args(");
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

    /// <summary>
    /// Reply struct holding a list of StageP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadStageHistory_result : TAbstractBase, TBase
    {
      private List<StageP> _success;
      private RHException _rhe;

      public List<StageP> Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadStageHistory_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  // A fresh list per read; earlier contents are not kept.
                  Success = new List<StageP>();
                  TList _list21 = iprot.ReadListBegin();
                  for( int _i22 = 0; _i22 < _list21.Count; ++_i22)
                  {
                    StageP _elem23;
                    _elem23 = new StageP();
                    // StageP.Read consumes one nested struct per element.
                    _elem23.Read(iprot);
                    Success.Add(_elem23);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadStageHistory_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Writes the list with a Struct-typed header and the current count, or falls back to Rhe
        // when Success is unflagged.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              // The count written here must equal the number of elements that follow, which holds
              // because it is read from the same list.
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (StageP _iter24 in Success)
              {
                _iter24.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadStageHistory_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          // The list's type name is printed rather than its StageP entries.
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

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2), FriendIds, a list of ints (3), and a single StageP
    /// struct (4).
    /// </summary>
    public class loadStageScoreHistory_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// List of 32-bit ints; the reference is stored as given, so later edits to the list are seen
      /// by Write.
      /// </summary>
      private List<int> _friendIds;
      /// <summary>
      /// A single nested struct, separate from the StageP lists that the reply structs return.
      /// </summary>
      private StageP _stageP;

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

      public List<int> FriendIds
      {
        get
        {
          return _friendIds;
        }
        set
        {
          __isset.friendIds = true;
          this._friendIds = value;
        }
      }

      public StageP StageP
      {
        get
        {
          return _stageP;
        }
        set
        {
          __isset.stageP = true;
          this._stageP = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool friendIds;
        public bool stageP;
      }

      public loadStageScoreHistory_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.List) {
                {
                  // A fresh list per read; a count of 0 gives an empty, flagged list.
                  FriendIds = new List<int>();
                  TList _list25 = iprot.ReadListBegin();
                  for( int _i26 = 0; _i26 < _list25.Count; ++_i26)
                  {
                    int _elem27;
                    // Each element is a full I32 read into an int.
                    _elem27 = iprot.ReadI32();
                    FriendIds.Add(_elem27);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Struct) {
                // A new StageP is allocated and populated by its own Read.
                StageP = new StageP();
                StageP.Read(iprot);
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
        TStruct struc = new TStruct("loadStageScoreHistory_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // FriendIds is written only if non-null and flagged, under a header declaring I32
        // elements.
        if (FriendIds != null && __isset.friendIds) {
          field.Name = "friendIds";
          field.Type = TType.List;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.I32, FriendIds.Count));
            foreach (int _iter28 in FriendIds)
            {
              oprot.WriteI32(_iter28);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        // The StageP field comes fourth and last, after the list.
        if (StageP != null && __isset.stageP) {
          field.Name = "stageP";
          field.Type = TType.Struct;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          StageP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// FriendIds shows as the list's type name, while StageP shows StageP's own text.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadStageScoreHistory_args(");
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
        if (FriendIds != null && __isset.friendIds) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("FriendIds: ");
          __sb.Append(FriendIds);
        }
        if (StageP != null && __isset.stageP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("StageP: ");
          __sb.Append(StageP== null ? "<null>" : StageP.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a list of StageP at ID 0 or an RHException at ID 1, the same shape as
    /// the stage history reply.
    /// </summary>
    public class loadStageScoreHistory_result : TAbstractBase, TBase
    {
      private List<StageP> _success;
      private RHException _rhe;

      public List<StageP> Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadStageScoreHistory_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  // A new list replaces any earlier Success.
                  Success = new List<StageP>();
                  TList _list29 = iprot.ReadListBegin();
                  for( int _i30 = 0; _i30 < _list29.Count; ++_i30)
                  {
                    StageP _elem31;
                    _elem31 = new StageP();
                    // Each element consumes one nested StageP before the next begins.
                    _elem31.Read(iprot);
                    Success.Add(_elem31);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadStageScoreHistory_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success precedes Rhe; both are never written together.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              // The header carries the element count, so the reader knows how many StageP structs
              // follow.
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (StageP _iter32 in Success)
              {
                _iter32.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadStageScoreHistory_result(");
        bool __first = true;
        // Prints the list by type name when present and non-null.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2) and RequestCode, a plain int (3).
    /// </summary>
    public class loadSocialRequestHistory_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Plain int; any 32-bit value is carried, and no set of allowed codes is defined here.
      /// </summary>
      private int _requestCode;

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

      public int RequestCode
      {
        get
        {
          return _requestCode;
        }
        set
        {
          __isset.requestCode = true;
          this._requestCode = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool requestCode;
      }

      public loadSocialRequestHistory_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // RequestCode arrives as I32 and is stored without a check.
                RequestCode = iprot.ReadI32();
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
        TStruct struc = new TStruct("loadSocialRequestHistory_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // RequestCode is written only when flagged; an unset code is not sent as 0.
        if (__isset.requestCode) {
          field.Name = "requestCode";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RequestCode);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Id 1 and RequestCode 2 set, the text is "loadSocialRequestHistory_args(Id: 1,
      /// RequestCode: 2)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadSocialRequestHistory_args(");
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
        if (__isset.requestCode) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RequestCode: ");
          __sb.Append(RequestCode);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a list of strings at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadSocialRequestHistory_result : TAbstractBase, TBase
    {
      private List<string> _success;
      private RHException _rhe;

      public List<string> Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadSocialRequestHistory_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  // A new list receives the strings; a count of 0 leaves it empty but flagged.
                  Success = new List<string>();
                  TList _list33 = iprot.ReadListBegin();
                  for( int _i34 = 0; _i34 < _list33.Count; ++_i34)
                  {
                    string _elem35;
                    // Strings are appended in wire order.
                    _elem35 = iprot.ReadString();
                    Success.Add(_elem35);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadSocialRequestHistory_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Flag first, then null check, then the list; when Success is flagged, Rhe is not written.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              // The header declares String elements; an empty list goes out as header (String, 0)
              // with no elements after it.
              oprot.WriteListBegin(new TList(TType.String, Success.Count));
              foreach (string _iter36 in Success)
              {
                oprot.WriteString(_iter36);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadSocialRequestHistory_result(");
        bool __first = true;
        if (Success != null && __isset.success) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Success: ");
          // The list is printed by type name.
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

    /// <summary>
    /// Argument struct with six fields: HeaderP (1), Id (2), RequestCode (3), EpisodeNo as I16 (4),
    /// and two string lists, SocialPlatformIds (5) and InviteTokens (6).
    /// </summary>
    public class updateSocialRequestHistory_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      private int _requestCode;
      /// <summary>
      /// A 16-bit signed value, −32768 to 32767, carried as I16.
      /// </summary>
      private short _episodeNo;
      /// <summary>
      /// First of two independent string lists; nothing here ties its length or order to
      /// InviteTokens.
      /// </summary>
      private List<string> _socialPlatformIds;
      /// <summary>
      /// Second string list, flagged and written separately from field 5.
      /// </summary>
      private List<string> _inviteTokens;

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

      public int RequestCode
      {
        get
        {
          return _requestCode;
        }
        set
        {
          __isset.requestCode = true;
          this._requestCode = value;
        }
      }

      public short EpisodeNo
      {
        get
        {
          return _episodeNo;
        }
        set
        {
          __isset.episodeNo = true;
          this._episodeNo = value;
        }
      }

      public List<string> SocialPlatformIds
      {
        get
        {
          return _socialPlatformIds;
        }
        set
        {
          __isset.socialPlatformIds = true;
          this._socialPlatformIds = value;
        }
      }

      public List<string> InviteTokens
      {
        get
        {
          return _inviteTokens;
        }
        set
        {
          __isset.inviteTokens = true;
          this._inviteTokens = value;
        }
      }

      /// <summary>
      /// Six flags, so either list can be sent without the other.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool requestCode;
        public bool episodeNo;
        public bool socialPlatformIds;
        public bool inviteTokens;
      }

      public updateSocialRequestHistory_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                RequestCode = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I16) {
                // ReadI16 fills the short exactly, with no widening or narrowing.
                EpisodeNo = iprot.ReadI16();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.List) {
                {
                  // A new list for field 5, replacing any earlier one.
                  SocialPlatformIds = new List<string>();
                  TList _list37 = iprot.ReadListBegin();
                  for( int _i38 = 0; _i38 < _list37.Count; ++_i38)
                  {
                    string _elem39;
                    _elem39 = iprot.ReadString();
                    SocialPlatformIds.Add(_elem39);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.List) {
                {
                  // InviteTokens gets its own fresh list, independent of field 5.
                  InviteTokens = new List<string>();
                  TList _list40 = iprot.ReadListBegin();
                  for( int _i41 = 0; _i41 < _list40.Count; ++_i41)
                  {
                    string _elem42;
                    _elem42 = iprot.ReadString();
                    InviteTokens.Add(_elem42);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // IDs beyond 6 are skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes up to six fields in ID order; each list needs a non-null reference as well as its
      /// flag.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("updateSocialRequestHistory_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.requestCode) {
          field.Name = "requestCode";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RequestCode);
          oprot.WriteFieldEnd();
        }
        if (__isset.episodeNo) {
          field.Name = "episodeNo";
          field.Type = TType.I16;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          // EpisodeNo goes out as I16, matching the ReadI16 in Read.
          oprot.WriteI16(EpisodeNo);
          oprot.WriteFieldEnd();
        }
        if (SocialPlatformIds != null && __isset.socialPlatformIds) {
          field.Name = "socialPlatformIds";
          field.Type = TType.List;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          {
            // Each list carries its own header and count; 2 platform IDs and 3 tokens produce
            // headers (String, 2) and (String, 3).
            oprot.WriteListBegin(new TList(TType.String, SocialPlatformIds.Count));
            foreach (string _iter43 in SocialPlatformIds)
            {
              oprot.WriteString(_iter43);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        if (InviteTokens != null && __isset.inviteTokens) {
          field.Name = "inviteTokens";
          field.Type = TType.List;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          {
            // The second list is written after the first is closed with WriteListEnd and
            // WriteFieldEnd.
            oprot.WriteListBegin(new TList(TType.String, InviteTokens.Count));
            foreach (string _iter44 in InviteTokens)
            {
              oprot.WriteString(_iter44);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateSocialRequestHistory_args(");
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
        if (__isset.requestCode) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RequestCode: ");
          __sb.Append(RequestCode);
        }
        if (__isset.episodeNo) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("EpisodeNo: ");
          __sb.Append(EpisodeNo);
        }
        // Both lists print by type name.
        if (SocialPlatformIds != null && __isset.socialPlatformIds) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("SocialPlatformIds: ");
          __sb.Append(SocialPlatformIds);
        }
        if (InviteTokens != null && __isset.inviteTokens) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("InviteTokens: ");
          __sb.Append(InviteTokens);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class updateSocialRequestHistory_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public updateSocialRequestHistory_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // Read via ReadByte, keeping the sign of the wire byte.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("updateSocialRequestHistory_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success is written whenever flagged, and Rhe only otherwise.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // A null Rhe leaves the body empty.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateSocialRequestHistory_result(");
        bool __first = true;
        // Prints Success whenever flagged, even when it is 0.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2), SenderId (3) and RequestCode (4), the last three
    /// as I32.
    /// </summary>
    public class requestSocialRequestReward_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// A separate int beside Id; Read maps wire ID 3 here and ID 2 to Id, so only the numbers
      /// keep the two apart.
      /// </summary>
      private int _senderId;
      private int _requestCode;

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

      public int SenderId
      {
        get
        {
          return _senderId;
        }
        set
        {
          __isset.senderId = true;
          this._senderId = value;
        }
      }

      public int RequestCode
      {
        get
        {
          return _requestCode;
        }
        set
        {
          __isset.requestCode = true;
          this._requestCode = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool senderId;
        public bool requestCode;
      }

      public requestSocialRequestReward_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Field 3 goes to SenderId; a value sent under ID 2 would land in Id instead,
                // since both pass the same I32 check.
                SenderId = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                // RequestCode is ID 4 in this struct but ID 3 in the social request history
                // structs; each struct's own numbering applies.
                RequestCode = iprot.ReadI32();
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

      /// <summary>
      /// Writes four fields in order; all but HeaderP are value types that need only their flags.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("requestSocialRequestReward_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.senderId) {
          field.Name = "senderId";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(SenderId);
          oprot.WriteFieldEnd();
        }
        if (__isset.requestCode) {
          field.Name = "requestCode";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RequestCode);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Id 1, SenderId 2 and RequestCode 3 set, the text is
      /// "requestSocialRequestReward_args(Id: 1, SenderId: 2, RequestCode: 3)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("requestSocialRequestReward_args(");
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
        if (__isset.senderId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("SenderId: ");
          __sb.Append(SenderId);
        }
        if (__isset.requestCode) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RequestCode: ");
          __sb.Append(RequestCode);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a list of ints at ID 0 or an RHException at ID 1.
    /// </summary>
    public class requestSocialRequestReward_result : TAbstractBase, TBase
    {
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public requestSocialRequestReward_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  // Fresh list; an empty wire list yields an empty, flagged Success.
                  Success = new List<int>();
                  TList _list45 = iprot.ReadListBegin();
                  for( int _i46 = 0; _i46 < _list45.Count; ++_i46)
                  {
                    int _elem47;
                    // Each element is read as I32.
                    _elem47 = iprot.ReadI32();
                    Success.Add(_elem47);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("requestSocialRequestReward_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success takes precedence over Rhe.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              // The header declares I32 elements and the count; [10, 20] goes out as header (I32,
              // 2), then 10, then 20.
              oprot.WriteListBegin(new TList(TType.I32, Success.Count));
              foreach (int _iter48 in Success)
              {
                oprot.WriteI32(_iter48);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("requestSocialRequestReward_result(");
        bool __first = true;
        // Prints the list by type name.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2) and GiftType, an enum sent as I32 (3).
    /// </summary>
    public class loadGiftHistory_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Enum slot; its zero-valued member is the default until the setter flags a value.
      /// </summary>
      private GiftType _giftType;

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
      /// The property is named like its enum type, and context decides which one each use refers
      /// to.
      /// </summary>
      public GiftType GiftType
      {
        get
        {
          return _giftType;
        }
        set
        {
          __isset.giftType = true;
          this._giftType = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool giftType;
      }

      public loadGiftHistory_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // The cast names the enum type and the assignment target is the property; numbers
                // with no named member are stored as they are.
                GiftType = (GiftType)iprot.ReadI32();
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
        TStruct struc = new TStruct("loadGiftHistory_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.giftType) {
          field.Name = "giftType";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          // The enum is written as its underlying int.
          oprot.WriteI32((int)GiftType);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadGiftHistory_args(");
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
        // Named members print by name and unnamed values by number.
        if (__isset.giftType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("GiftType: ");
          __sb.Append(GiftType);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a list of GiftP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadGiftHistory_result : TAbstractBase, TBase
    {
      private List<GiftP> _success;
      private RHException _rhe;

      public List<GiftP> Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadGiftHistory_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  // A new list replaces any earlier Success.
                  Success = new List<GiftP>();
                  TList _list49 = iprot.ReadListBegin();
                  for( int _i50 = 0; _i50 < _list49.Count; ++_i50)
                  {
                    GiftP _elem51;
                    _elem51 = new GiftP();
                    // Each GiftP reads its own nested struct.
                    _elem51.Read(iprot);
                    Success.Add(_elem51);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadGiftHistory_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success first, Rhe only when Success is unflagged.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              oprot.WriteListBegin(new TList(TType.Struct, Success.Count));
              foreach (GiftP _iter52 in Success)
              {
                // Each element must be non-null, since Write is called on it.
                _iter52.Write(oprot);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadGiftHistory_result(");
        bool __first = true;
        // The list prints by type name.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2) and GiftId, a plain int (3).
    /// </summary>
    public class updateGiftHistory_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Int slot; any 32-bit value passes through unchecked.
      /// </summary>
      private int _giftId;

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

      public int GiftId
      {
        get
        {
          return _giftId;
        }
        set
        {
          __isset.giftId = true;
          this._giftId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool giftId;
      }

      public updateGiftHistory_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // GiftId is taken from an I32 field 3 and flagged through the setter.
                GiftId = iprot.ReadI32();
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
        TStruct struc = new TStruct("updateGiftHistory_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // GiftId is written only when flagged.
        if (__isset.giftId) {
          field.Name = "giftId";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(GiftId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With only GiftId 12 set, the text is "updateGiftHistory_args(GiftId: 12)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateGiftHistory_args(");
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
        if (__isset.giftId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("GiftId: ");
          __sb.Append(GiftId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class updateGiftHistory_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public updateGiftHistory_result() {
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
            case 0:
              // ID 0 requires the Byte type; anything else there is skipped.
              if (field.Type == TType.Byte) {
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("updateGiftHistory_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A set Success excludes Rhe from the output.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // Flagged Rhe must also be non-null to be written.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateGiftHistory_result(");
        bool __first = true;
        // Prints the sbyte in decimal.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2), InAppPurchaseId (3) and FriendId (4), the last
    /// three as I32.
    /// </summary>
    public class buyCrystal_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Plain int carried as I32 under ID 3; no range is enforced here.
      /// </summary>
      private int _inAppPurchaseId;
      /// <summary>
      /// The fourth field; an unflagged FriendId is omitted rather than sent as 0.
      /// </summary>
      private int _friendId;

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

      public int InAppPurchaseId
      {
        get
        {
          return _inAppPurchaseId;
        }
        set
        {
          __isset.inAppPurchaseId = true;
          this._inAppPurchaseId = value;
        }
      }

      public int FriendId
      {
        get
        {
          return _friendId;
        }
        set
        {
          __isset.friendId = true;
          this._friendId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool inAppPurchaseId;
        public bool friendId;
      }

      public buyCrystal_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // InAppPurchaseId is assigned through the property so it is flagged for Write.
                InAppPurchaseId = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                FriendId = iprot.ReadI32();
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

      /// <summary>
      /// Writes fields 1 to 4 in order, each int only when flagged.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("buyCrystal_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.inAppPurchaseId) {
          field.Name = "inAppPurchaseId";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(InAppPurchaseId);
          oprot.WriteFieldEnd();
        }
        if (__isset.friendId) {
          field.Name = "friendId";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(FriendId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With only InAppPurchaseId 3 set, the text is "buyCrystal_args(InAppPurchaseId: 3)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyCrystal_args(");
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
        if (__isset.inAppPurchaseId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("InAppPurchaseId: ");
          __sb.Append(InAppPurchaseId);
        }
        if (__isset.friendId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("FriendId: ");
          __sb.Append(FriendId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class buyCrystal_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Signed byte, −128 to 127.
      /// </summary>
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public buyCrystal_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // ReadByte's sbyte goes straight into the property.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("buyCrystal_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success written if flagged; Rhe only when it is not.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyCrystal_result(");
        bool __first = true;
        // Prints Success whenever flagged.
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
    }

    /// <summary>
    /// Argument struct with eight optional fields: HeaderP (1), PlatformType (2), Id (3), FriendId
    /// (4), and four strings ProductId, TransId, Receipt and Signature (5 to 8); unlike most
    /// argument structs here, Id sits at ID 3 because PlatformType takes ID 2.
    /// </summary>
    public class buyCrystalMobile_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      /// <summary>
      /// Enum slot, sent as I32 and restored through a cast on read.
      /// </summary>
      private PlatformType _platformType;
      private int _id;
      private int _friendId;
      /// <summary>
      /// ProductId is a string here, while buyItem_args below carries an int ProductId; the two are
      /// separate fields of separate structs.
      /// </summary>
      private string _productId;
      private string _transId;
      /// <summary>
      /// These strings are carried as given; this struct neither parses nor checks Receipt or
      /// Signature.
      /// </summary>
      private string _receipt;
      private string _signature;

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

      public int FriendId
      {
        get
        {
          return _friendId;
        }
        set
        {
          __isset.friendId = true;
          this._friendId = value;
        }
      }

      public string ProductId
      {
        get
        {
          return _productId;
        }
        set
        {
          __isset.productId = true;
          this._productId = value;
        }
      }

      public string TransId
      {
        get
        {
          return _transId;
        }
        set
        {
          __isset.transId = true;
          this._transId = value;
        }
      }

      public string Receipt
      {
        get
        {
          return _receipt;
        }
        set
        {
          __isset.receipt = true;
          this._receipt = value;
        }
      }

      public string Signature
      {
        get
        {
          return _signature;
        }
        set
        {
          __isset.signature = true;
          this._signature = value;
        }
      }

      /// <summary>
      /// Eight flags, one per field, each raised by its own setter.
      /// </summary>
      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool platformType;
        public bool id;
        public bool friendId;
        public bool productId;
        public bool transId;
        public bool receipt;
        public bool signature;
      }

      public buyCrystalMobile_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // The enum cast stores any received number through the property.
                PlatformType = (PlatformType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Id arrives as field 3 in this struct; a value sent under ID 2 would land in
                // PlatformType instead, since both pass the I32 check.
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                FriendId = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.String) {
                // Fields 5 to 8 each require the String type; a mismatch leaves that string unset.
                ProductId = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.String) {
                TransId = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.String) {
                Receipt = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.String) {
                // Signature is the last known field; IDs above 8 fall to the default branch.
                Signature = iprot.ReadString();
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

      /// <summary>
      /// Writes up to eight fields in ID order; the four strings each need to be non-null as well
      /// as flagged.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("buyCrystalMobile_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.platformType) {
          field.Name = "platformType";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // PlatformType goes out as its underlying int.
          oprot.WriteI32((int)PlatformType);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.friendId) {
          field.Name = "friendId";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(FriendId);
          oprot.WriteFieldEnd();
        }
        // ProductId is written here as a string, under ID 5.
        if (ProductId != null && __isset.productId) {
          field.Name = "productId";
          field.Type = TType.String;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ProductId);
          oprot.WriteFieldEnd();
        }
        if (TransId != null && __isset.transId) {
          field.Name = "transId";
          field.Type = TType.String;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(TransId);
          oprot.WriteFieldEnd();
        }
        if (Receipt != null && __isset.receipt) {
          field.Name = "receipt";
          field.Type = TType.String;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Receipt);
          oprot.WriteFieldEnd();
        }
        // Signature is written last, just before the stop marker.
        if (Signature != null && __isset.signature) {
          field.Name = "signature";
          field.Type = TType.String;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Signature);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Id 9 and TransId "t1" set, the text is "buyCrystalMobile_args(Id: 9, TransId: t1)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyCrystalMobile_args(");
        bool __first = true;
        if (HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(HeaderP== null ? "<null>" : HeaderP.ToString());
        }
        if (__isset.platformType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("PlatformType: ");
          __sb.Append(PlatformType);
        }
        if (__isset.id) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Id: ");
          __sb.Append(Id);
        }
        if (__isset.friendId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("FriendId: ");
          __sb.Append(FriendId);
        }
        if (ProductId != null && __isset.productId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ProductId: ");
          __sb.Append(ProductId);
        }
        if (TransId != null && __isset.transId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("TransId: ");
          __sb.Append(TransId);
        }
        if (Receipt != null && __isset.receipt) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Receipt: ");
          __sb.Append(Receipt);
        }
        if (Signature != null && __isset.signature) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Signature: ");
          __sb.Append(Signature);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class buyCrystalMobile_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public buyCrystalMobile_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // The byte is read signed; a raw 255 becomes −1.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("buyCrystalMobile_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success takes precedence; Rhe is written only when Success is unset.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // A null Rhe yields an empty body even when flagged.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyCrystalMobile_result(");
        bool __first = true;
        // Prints Success whenever flagged.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), PlatformType (2), Id (3) and ProductId as an int (4).
    /// </summary>
    public class buyItem_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private PlatformType _platformType;
      private int _id;
      /// <summary>
      /// An int ProductId sent as I32, unlike the string ProductId of buyCrystalMobile_args.
      /// </summary>
      private int _productId;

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

      public int ProductId
      {
        get
        {
          return _productId;
        }
        set
        {
          __isset.productId = true;
          this._productId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool platformType;
        public bool id;
        public bool productId;
      }

      public buyItem_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // The cast yields the enum type, and the assignment goes to the property of the
                // same name.
                PlatformType = (PlatformType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                // ProductId must arrive as I32; a string-typed field 4 is skipped.
                ProductId = iprot.ReadI32();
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

      /// <summary>
      /// Writes four fields in order; only HeaderP needs a null check.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("buyItem_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.platformType) {
          field.Name = "platformType";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)PlatformType);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.productId) {
          field.Name = "productId";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ProductId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Id 1 and ProductId 4 set, the text is "buyItem_args(Id: 1, ProductId: 4)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyItem_args(");
        bool __first = true;
        if (HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(HeaderP== null ? "<null>" : HeaderP.ToString());
        }
        if (__isset.platformType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("PlatformType: ");
          __sb.Append(PlatformType);
        }
        if (__isset.id) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Id: ");
          __sb.Append(Id);
        }
        if (__isset.productId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ProductId: ");
          __sb.Append(ProductId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class buyItem_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public buyItem_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // Stored through the setter, which raises __isset.success.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("buyItem_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success excludes Rhe; an unflagged Success falls through to the Rhe check.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyItem_result(");
        bool __first = true;
        // Prints Success in decimal when flagged.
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
    }

    /// <summary>
    /// Argument struct with the same fields and IDs as buyItem_args plus Quantity (I32, ID 5).
    /// </summary>
    public class buyItemQuantity_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private PlatformType _platformType;
      private int _id;
      private int _productId;
      /// <summary>
      /// Int Quantity; zero and negative values pass through unchecked.
      /// </summary>
      private int _quantity;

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

      public int ProductId
      {
        get
        {
          return _productId;
        }
        set
        {
          __isset.productId = true;
          this._productId = value;
        }
      }

      public int Quantity
      {
        get
        {
          return _quantity;
        }
        set
        {
          __isset.quantity = true;
          this._quantity = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool platformType;
        public bool id;
        public bool productId;
        public bool quantity;
      }

      public buyItemQuantity_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                PlatformType = (PlatformType)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.I32) {
                ProductId = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.I32) {
                // Quantity is read from an I32 field 5.
                Quantity = iprot.ReadI32();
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
        TStruct struc = new TStruct("buyItemQuantity_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.platformType) {
          field.Name = "platformType";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)PlatformType);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (__isset.productId) {
          field.Name = "productId";
          field.Type = TType.I32;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ProductId);
          oprot.WriteFieldEnd();
        }
        // Quantity is written last when flagged; a flagged 0 is sent as 0.
        if (__isset.quantity) {
          field.Name = "quantity";
          field.Type = TType.I32;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Quantity);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With ProductId 4 and Quantity 2 set, the text is "buyItemQuantity_args(ProductId: 4,
      /// Quantity: 2)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyItemQuantity_args(");
        bool __first = true;
        if (HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(HeaderP== null ? "<null>" : HeaderP.ToString());
        }
        if (__isset.platformType) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("PlatformType: ");
          __sb.Append(PlatformType);
        }
        if (__isset.id) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Id: ");
          __sb.Append(Id);
        }
        if (__isset.productId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("ProductId: ");
          __sb.Append(ProductId);
        }
        if (__isset.quantity) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Quantity: ");
          __sb.Append(Quantity);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class buyItemQuantity_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public buyItemQuantity_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // A Byte-typed ID 0 fills Success; other types are skipped.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("buyItemQuantity_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success written if flagged, otherwise Rhe.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // Rhe must be non-null to be written.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("buyItemQuantity_result(");
        bool __first = true;
        // Prints Success whenever flagged.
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
    }

    /// <summary>
    /// Argument struct with only HeaderP (ID 1) and Id (ID 2).
    /// </summary>
    public class requestFreeCrystalReward_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;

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

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
      }

      /// <summary>
      /// Starts with both flags false, so nothing but the stop marker is written until a value is
      /// assigned.
      /// </summary>
      public requestFreeCrystalReward_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // Id is flagged through the setter as it is read.
                Id = iprot.ReadI32();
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

      /// <summary>
      /// Writes HeaderP when non-null and flagged, then Id when flagged.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("requestFreeCrystalReward_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With only Id 8 set, the text is "requestFreeCrystalReward_args(Id: 8)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("requestFreeCrystalReward_args(");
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

    /// <summary>
    /// Reply struct holding a list of strings at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadInvitedFriends_result : TAbstractBase, TBase
    {
      /// <summary>
      /// List reference; the setter stores it without copying.
      /// </summary>
      private List<string> _success;
      private RHException _rhe;

      public List<string> Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadInvitedFriends_result() {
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
            case 0:
              if (field.Type == TType.List) {
                {
                  // A new list replaces any earlier Success before elements are read.
                  Success = new List<string>();
                  TList _list53 = iprot.ReadListBegin();
                  for( int _i54 = 0; _i54 < _list53.Count; ++_i54)
                  {
                    string _elem55;
                    // Each element is read with ReadString and appended in order.
                    _elem55 = iprot.ReadString();
                    Success.Add(_elem55);
                  }
                  iprot.ReadListEnd();
                }
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadInvitedFriends_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success precedes Rhe; a flagged null list writes nothing.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.List;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            {
              // The header's count equals Success.Count, e.g. (String, 4) for four strings.
              oprot.WriteListBegin(new TList(TType.String, Success.Count));
              foreach (string _iter56 in Success)
              {
                oprot.WriteString(_iter56);
              }
              oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadInvitedFriends_result(");
        bool __first = true;
        // Prints the list by type name.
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
    }

    /// <summary>
    /// Argument struct with only HeaderP (ID 1) and Id (ID 2).
    /// </summary>
    public class requestOpenEpisode_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;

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

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
      }

      public requestOpenEpisode_args() {
      }

      /// <summary>
      /// Reads fields 1 and 2 and skips the rest until the stop marker.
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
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
        TStruct struc = new TStruct("requestOpenEpisode_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Id is written only when flagged.
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With nothing set the text is "requestOpenEpisode_args()".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("requestOpenEpisode_args(");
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

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class requestOpenEpisode_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public requestOpenEpisode_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // The sbyte from ReadByte goes straight into the property.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("requestOpenEpisode_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success excludes Rhe from the output.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // A flagged null Rhe writes nothing.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("requestOpenEpisode_result(");
        bool __first = true;
        // Prints Success whenever flagged.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2) and EpisodeNo, a 16-bit short (3).
    /// </summary>
    public class loadEpisodeKey_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Short slot, −32768 to 32767, sent as I16.
      /// </summary>
      private short _episodeNo;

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

      public short EpisodeNo
      {
        get
        {
          return _episodeNo;
        }
        set
        {
          __isset.episodeNo = true;
          this._episodeNo = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool episodeNo;
      }

      public loadEpisodeKey_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I16) {
                // Field 3 must be I16; an I32 under ID 3 is skipped and EpisodeNo stays unset.
                EpisodeNo = iprot.ReadI16();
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
        TStruct struc = new TStruct("loadEpisodeKey_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // EpisodeNo is written with WriteI16, matching ReadI16 on the other side.
        if (__isset.episodeNo) {
          field.Name = "episodeNo";
          field.Type = TType.I16;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI16(EpisodeNo);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With EpisodeNo 3 set, the text includes "EpisodeNo: 3".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadEpisodeKey_args(");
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
        if (__isset.episodeNo) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("EpisodeNo: ");
          __sb.Append(EpisodeNo);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding an EpisodeKeyP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class loadEpisodeKey_result : TAbstractBase, TBase
    {
      private EpisodeKeyP _success;
      private RHException _rhe;

      public EpisodeKeyP Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public loadEpisodeKey_result() {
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
            case 0:
              if (field.Type == TType.Struct) {
                // A new EpisodeKeyP is filled by its own Read.
                Success = new EpisodeKeyP();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("loadEpisodeKey_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The flag picks the branch before the null test runs.
        if (this.__isset.success) {
          // A flagged null Success produces an empty body and keeps Rhe out.
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.Struct;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            Success.Write(oprot);
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("loadEpisodeKey_result(");
        bool __first = true;
        // The nested text comes from EpisodeKeyP.ToString.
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

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2) and a GameModeStateP struct (3).
    /// </summary>
    public class updateGameModeState_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// Nested struct reference; Write delegates to GameModeStateP.Write when it is non-null and
      /// flagged.
      /// </summary>
      private GameModeStateP _gameModeStateP;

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

      public GameModeStateP GameModeStateP
      {
        get
        {
          return _gameModeStateP;
        }
        set
        {
          __isset.gameModeStateP = true;
          this._gameModeStateP = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool gameModeStateP;
      }

      public updateGameModeState_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Struct) {
                // A new GameModeStateP is allocated and reads its own fields.
                GameModeStateP = new GameModeStateP();
                GameModeStateP.Read(iprot);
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
        TStruct struc = new TStruct("updateGameModeState_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // Field 3 requires a non-null value as well as its flag.
        if (GameModeStateP != null && __isset.gameModeStateP) {
          field.Name = "gameModeStateP";
          field.Type = TType.Struct;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          GameModeStateP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// Nested structs print through their own ToString.
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateGameModeState_args(");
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
        if (GameModeStateP != null && __isset.gameModeStateP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("GameModeStateP: ");
          __sb.Append(GameModeStateP== null ? "<null>" : GameModeStateP.ToString());
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct holding a GameResultP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class updateGameModeState_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Null until set or read.
      /// </summary>
      private GameResultP _success;
      private RHException _rhe;

      public GameResultP Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public updateGameModeState_result() {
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
            case 0:
              if (field.Type == TType.Struct) {
                // Each field 0 yields a fresh GameResultP filled by its own Read.
                Success = new GameResultP();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("updateGameModeState_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success first; Rhe only when Success is unflagged.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.Struct;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            Success.Write(oprot);
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateGameModeState_result(");
        bool __first = true;
        // Success is printed only if flagged and non-null.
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

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2) and two strings, Host (3) and Json (4).
    /// </summary>
    public class logPlayHistory_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// String slot carried as given.
      /// </summary>
      private string _host;
      /// <summary>
      /// Another string slot; this struct does not parse its content, it only reads and writes the
      /// string.
      /// </summary>
      private string _json;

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

      public string Host
      {
        get
        {
          return _host;
        }
        set
        {
          __isset.host = true;
          this._host = value;
        }
      }

      public string Json
      {
        get
        {
          return _json;
        }
        set
        {
          __isset.json = true;
          this._json = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool host;
        public bool json;
      }

      public logPlayHistory_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                // Host requires the String type.
                Host = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                // Json also requires the String type; a mismatch leaves it unset.
                Json = iprot.ReadString();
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
        TStruct struc = new TStruct("logPlayHistory_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (Host != null && __isset.host) {
          field.Name = "host";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Host);
          oprot.WriteFieldEnd();
        }
        // Json is written last when non-null and flagged.
        if (Json != null && __isset.json) {
          field.Name = "json";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Json);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With Host "h" set, the text is "logPlayHistory_args(Host: h)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("logPlayHistory_args(");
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
        if (Host != null && __isset.host) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Host: ");
          __sb.Append(Host);
        }
        if (Json != null && __isset.json) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Json: ");
          __sb.Append(Json);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class logPlayHistory_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public logPlayHistory_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // ReadByte returns the sbyte directly.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("logPlayHistory_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success excludes Rhe.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // Rhe needs to be non-null to be written.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("logPlayHistory_result(");
        bool __first = true;
        // Prints Success whenever flagged.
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
    }

    /// <summary>
    /// Argument struct with HeaderP (1), Id (2) and OsVersion (string, 3).
    /// </summary>
    public class logActiveUser_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      /// <summary>
      /// String slot, null until set.
      /// </summary>
      private string _osVersion;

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

      public string OsVersion
      {
        get
        {
          return _osVersion;
        }
        set
        {
          __isset.osVersion = true;
          this._osVersion = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool osVersion;
      }

      public logActiveUser_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                // OsVersion requires the String type.
                OsVersion = iprot.ReadString();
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
        TStruct struc = new TStruct("logActiveUser_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        // OsVersion is written when non-null and flagged.
        if (OsVersion != null && __isset.osVersion) {
          field.Name = "osVersion";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OsVersion);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With only OsVersion "14" set, the text is "logActiveUser_args(OsVersion: 14)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("logActiveUser_args(");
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
        if (OsVersion != null && __isset.osVersion) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OsVersion: ");
          __sb.Append(OsVersion);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class logActiveUser_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public logActiveUser_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // Stored through the setter so the flag is raised.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("logActiveUser_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success if flagged, otherwise Rhe.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("logActiveUser_result(");
        bool __first = true;
        // Prints Success whenever flagged.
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
    }

    /// <summary>
    /// Argument struct with the fields of logActiveUser_args plus Country (string, ID 4).
    /// </summary>
    public class logActiveUserCountry_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;
      private string _osVersion;
      /// <summary>
      /// Fourth field, a string carried as given.
      /// </summary>
      private string _country;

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

      public string OsVersion
      {
        get
        {
          return _osVersion;
        }
        set
        {
          __isset.osVersion = true;
          this._osVersion = value;
        }
      }

      public string Country
      {
        get
        {
          return _country;
        }
        set
        {
          __isset.country = true;
          this._country = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
        public bool osVersion;
        public bool country;
      }

      public logActiveUserCountry_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.String) {
                OsVersion = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.String) {
                // Country requires the String type.
                Country = iprot.ReadString();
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
        TStruct struc = new TStruct("logActiveUserCountry_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        if (OsVersion != null && __isset.osVersion) {
          field.Name = "osVersion";
          field.Type = TType.String;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(OsVersion);
          oprot.WriteFieldEnd();
        }
        // Country is written last when non-null and flagged.
        if (Country != null && __isset.country) {
          field.Name = "country";
          field.Type = TType.String;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Country);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With OsVersion "14" and Country "c" set, the text is "logActiveUserCountry_args(OsVersion:
      /// 14, Country: c)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("logActiveUserCountry_args(");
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
        if (OsVersion != null && __isset.osVersion) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("OsVersion: ");
          __sb.Append(OsVersion);
        }
        if (Country != null && __isset.country) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("Country: ");
          __sb.Append(Country);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }

    /// <summary>
    /// Reply struct with an sbyte Success at ID 0 or an RHException at ID 1.
    /// </summary>
    public class logActiveUserCountry_result : TAbstractBase, TBase
    {
      private sbyte _success;
      private RHException _rhe;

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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public logActiveUserCountry_result() {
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
            case 0:
              if (field.Type == TType.Byte) {
                // The byte is read signed.
                Success = iprot.ReadByte();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("logActiveUserCountry_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success excludes Rhe.
        if (this.__isset.success) {
          field.Name = "Success";
          field.Type = TType.Byte;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteByte(Success);
          oprot.WriteFieldEnd();
        } else if (this.__isset.rhe) {
          // A null Rhe writes nothing.
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("logActiveUserCountry_result(");
        bool __first = true;
        // Prints Success whenever flagged.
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
    }

    /// <summary>
    /// Argument struct with only HeaderP (ID 1) and Id (ID 2).
    /// </summary>
    public class updateRainbowState_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      private int _id;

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

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool id;
      }

      public updateRainbowState_args() {
      }

      /// <summary>
      /// Reads fields 1 and 2 and skips others until the stop marker.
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                Id = iprot.ReadI32();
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
        TStruct struc = new TStruct("updateRainbowState_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // Id is written only when flagged.
        if (__isset.id) {
          field.Name = "id";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Id);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With nothing set the text is "updateRainbowState_args()".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateRainbowState_args(");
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

    /// <summary>
    /// Reply struct holding a RainbowStateP at ID 0 or an RHException at ID 1.
    /// </summary>
    public class updateRainbowState_result : TAbstractBase, TBase
    {
      /// <summary>
      /// Null until set or read.
      /// </summary>
      private RainbowStateP _success;
      private RHException _rhe;

      public RainbowStateP Success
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
      [Serializable]
      public struct Isset {
        public bool success;
        public bool rhe;
      }

      public updateRainbowState_result() {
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
            case 0:
              if (field.Type == TType.Struct) {
                // A new RainbowStateP is filled by its own Read.
                Success = new RainbowStateP();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 1:
              if (field.Type == TType.Struct) {
                Rhe = new RHException();
                Rhe.Read(iprot);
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
        TStruct struc = new TStruct("updateRainbowState_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Success first; Rhe only when Success is unflagged.
        if (this.__isset.success) {
          if (Success != null) {
            field.Name = "Success";
            field.Type = TType.Struct;
            field.ID = 0;
            oprot.WriteFieldBegin(field);
            Success.Write(oprot);
            oprot.WriteFieldEnd();
          }
        } else if (this.__isset.rhe) {
          if (Rhe != null) {
            field.Name = "Rhe";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            Rhe.Write(oprot);
            oprot.WriteFieldEnd();
          }
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      public override string ToString() {
        StringBuilder __sb = new StringBuilder("updateRainbowState_result(");
        bool __first = true;
        // Success is printed only if flagged and non-null.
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

    /// <summary>
    /// Argument struct with HeaderP (ID 1) and RequestId, a string (ID 2); unlike most argument
    /// structs here it has no Id field.
    /// </summary>
    public class checkOrderHistoryByRequestId_args : TAbstractBase, TBase
    {
      private HeaderP _headerP;
      /// <summary>
      /// String slot at ID 2, the position that Id takes in most other argument structs.
      /// </summary>
      private string _requestId;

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

      public string RequestId
      {
        get
        {
          return _requestId;
        }
        set
        {
          __isset.requestId = true;
          this._requestId = value;
        }
      }

      public Isset __isset;
      [Serializable]
      public struct Isset {
        public bool headerP;
        public bool requestId;
      }

      public checkOrderHistoryByRequestId_args() {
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
              if (field.Type == TType.Struct) {
                HeaderP = new HeaderP();
                HeaderP.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                // RequestId requires the String type; an I32 under ID 2 is skipped.
                RequestId = iprot.ReadString();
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
        TStruct struc = new TStruct("checkOrderHistoryByRequestId_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (HeaderP != null && __isset.headerP) {
          field.Name = "headerP";
          field.Type = TType.Struct;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          HeaderP.Write(oprot);
          oprot.WriteFieldEnd();
        }
        // RequestId is written when non-null and flagged.
        if (RequestId != null && __isset.requestId) {
          field.Name = "requestId";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(RequestId);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

      /// <summary>
      /// With RequestId "r1" set, the text is "checkOrderHistoryByRequestId_args(RequestId: r1)".
      /// </summary>
      public override string ToString() {
        StringBuilder __sb = new StringBuilder("checkOrderHistoryByRequestId_args(");
        bool __first = true;
        if (HeaderP != null && __isset.headerP) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("HeaderP: ");
          __sb.Append(HeaderP== null ? "<null>" : HeaderP.ToString());
        }
        if (RequestId != null && __isset.requestId) {
          if(!__first) { __sb.Append(", "); }
          __first = false;
          __sb.Append("RequestId: ");
          __sb.Append(RequestId);
        }
        __sb.Append(")");
        return __sb.ToString();
      }
    }
  }
}
