// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
using System;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
  // Big-endian binary encoding; message headers carry the strict version word 0x8001 in the top
  // half and the message type in the low byte.
  public class TBinaryProtocol : TProtocol
  {
    protected const uint VERSION_MASK = 0xffff0000;
    protected const uint VERSION_1 = 0x80010000;

    protected bool strictRead_ = false;
    protected bool strictWrite_ = true;

    private readonly byte[] buf_ = new byte[8];

    public TBinaryProtocol(TTransport trans) : this(trans, false, true) { }

    public TBinaryProtocol(TTransport trans, bool strictRead, bool strictWrite) : base(trans)
    {
      strictRead_ = strictRead;
      strictWrite_ = strictWrite;
    }

    public override void WriteMessageBegin(TMessage message)
    {
      if (strictWrite_)
      {
        WriteI32((int)(VERSION_1 | (uint)message.Type));
        WriteString(message.Name);
        WriteI32(message.SeqID);
      }
      else
      {
        WriteString(message.Name);
        WriteByte((sbyte)message.Type);
        WriteI32(message.SeqID);
      }
    }

    public override void WriteMessageEnd() { }
    public override void WriteStructBegin(TStruct struc) { }
    public override void WriteStructEnd() { }

    public override void WriteFieldBegin(TField field)
    {
      WriteByte((sbyte)field.Type);
      WriteI16(field.ID);
    }

    public override void WriteFieldEnd() { }

    public override void WriteFieldStop()
    {
      WriteByte((sbyte)TType.Stop);
    }

    public override void WriteMapBegin(TMap map)
    {
      WriteByte((sbyte)map.KeyType);
      WriteByte((sbyte)map.ValueType);
      WriteI32(map.Count);
    }

    public override void WriteMapEnd() { }

    public override void WriteListBegin(TList list)
    {
      WriteByte((sbyte)list.ElementType);
      WriteI32(list.Count);
    }

    public override void WriteListEnd() { }

    public override void WriteSetBegin(TSet set)
    {
      WriteByte((sbyte)set.ElementType);
      WriteI32(set.Count);
    }

    public override void WriteSetEnd() { }

    public override void WriteBool(bool b)
    {
      WriteByte(b ? (sbyte)1 : (sbyte)0);
    }

    public override void WriteByte(sbyte b)
    {
      buf_[0] = (byte)b;
      trans.Write(buf_, 0, 1);
    }

    public override void WriteI16(short s)
    {
      buf_[0] = (byte)(0xff & (s >> 8));
      buf_[1] = (byte)(0xff & s);
      trans.Write(buf_, 0, 2);
    }

    public override void WriteI32(int i32)
    {
      buf_[0] = (byte)(0xff & (i32 >> 24));
      buf_[1] = (byte)(0xff & (i32 >> 16));
      buf_[2] = (byte)(0xff & (i32 >> 8));
      buf_[3] = (byte)(0xff & i32);
      trans.Write(buf_, 0, 4);
    }

    public override void WriteI64(long i64)
    {
      for (int i = 0; i < 8; i++)
      {
        buf_[i] = (byte)(0xff & (i64 >> (56 - 8 * i)));
      }
      trans.Write(buf_, 0, 8);
    }

    public override void WriteDouble(double d)
    {
      WriteI64(BitConverter.DoubleToInt64Bits(d));
    }

    public override void WriteBinary(byte[] b)
    {
      WriteI32(b.Length);
      trans.Write(b, 0, b.Length);
    }

    public override TMessage ReadMessageBegin()
    {
      TMessage message = new TMessage();
      int size = ReadI32();
      if (size < 0)
      {
        uint version = (uint)size & VERSION_MASK;
        if (version != VERSION_1)
        {
          throw new TProtocolException(TProtocolException.BAD_VERSION, "Bad version in ReadMessageBegin: " + version);
        }
        message.Type = (TMessageType)(size & 0x000000ff);
        message.Name = ReadString();
        message.SeqID = ReadI32();
      }
      else
      {
        if (strictRead_)
        {
          throw new TProtocolException(TProtocolException.BAD_VERSION, "Missing version in ReadMessageBegin, old client?");
        }
        message.Name = ReadStringBody(size);
        message.Type = (TMessageType)ReadByte();
        message.SeqID = ReadI32();
      }
      return message;
    }

    public override void ReadMessageEnd() { }

    public override TStruct ReadStructBegin()
    {
      return new TStruct();
    }

    public override void ReadStructEnd() { }

    public override TField ReadFieldBegin()
    {
      TField field = new TField();
      field.Type = (TType)ReadByte();
      if (field.Type != TType.Stop)
      {
        field.ID = ReadI16();
      }
      return field;
    }

    public override void ReadFieldEnd() { }

    public override TMap ReadMapBegin()
    {
      TMap map = new TMap();
      map.KeyType = (TType)ReadByte();
      map.ValueType = (TType)ReadByte();
      map.Count = ReadSize();
      return map;
    }

    public override void ReadMapEnd() { }

    public override TList ReadListBegin()
    {
      TList list = new TList();
      list.ElementType = (TType)ReadByte();
      list.Count = ReadSize();
      return list;
    }

    public override void ReadListEnd() { }

    public override TSet ReadSetBegin()
    {
      TSet set = new TSet();
      set.ElementType = (TType)ReadByte();
      set.Count = ReadSize();
      return set;
    }

    public override void ReadSetEnd() { }

    public override bool ReadBool()
    {
      return ReadByte() == 1;
    }

    public override sbyte ReadByte()
    {
      ReadAll(buf_, 1);
      return (sbyte)buf_[0];
    }

    public override short ReadI16()
    {
      ReadAll(buf_, 2);
      return (short)(((buf_[0] & 0xff) << 8) | (buf_[1] & 0xff));
    }

    public override int ReadI32()
    {
      ReadAll(buf_, 4);
      return ((buf_[0] & 0xff) << 24) | ((buf_[1] & 0xff) << 16) | ((buf_[2] & 0xff) << 8) | (buf_[3] & 0xff);
    }

    public override long ReadI64()
    {
      ReadAll(buf_, 8);
      long v = 0;
      for (int i = 0; i < 8; i++)
      {
        v = (v << 8) | buf_[i];
      }
      return v;
    }

    public override double ReadDouble()
    {
      return BitConverter.Int64BitsToDouble(ReadI64());
    }

    public override byte[] ReadBinary()
    {
      int size = ReadSize();
      byte[] buf = new byte[size];
      trans.ReadAll(buf, 0, size);
      return buf;
    }

    private string ReadStringBody(int size)
    {
      byte[] buf = new byte[size];
      trans.ReadAll(buf, 0, size);
      return Encoding.UTF8.GetString(buf, 0, buf.Length);
    }

    private int ReadSize()
    {
      int size = ReadI32();
      if (size < 0)
      {
        throw new TProtocolException(TProtocolException.NEGATIVE_SIZE, "Negative length: " + size);
      }
      return size;
    }

    private void ReadAll(byte[] buf, int len)
    {
      trans.ReadAll(buf, 0, len);
    }
  }
}
