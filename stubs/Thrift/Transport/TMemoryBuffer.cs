// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
using System.IO;

namespace Thrift.Transport
{
  // In-memory transport: reads come from the bytes it was made with, writes are collected.
  public class TMemoryBuffer : TTransport
  {
    private readonly MemoryStream byteStream;

    public TMemoryBuffer()
    {
      byteStream = new MemoryStream();
    }

    public TMemoryBuffer(byte[] buf)
    {
      byteStream = new MemoryStream(buf);
    }

    public override bool IsOpen { get { return true; } }

    public override void Open() { }

    public override void Close() { }

    public override int Read(byte[] buf, int off, int len)
    {
      return byteStream.Read(buf, off, len);
    }

    public override void Write(byte[] buf, int off, int len)
    {
      byteStream.Write(buf, off, len);
    }

    public byte[] GetBuffer()
    {
      return byteStream.ToArray();
    }
  }
}
