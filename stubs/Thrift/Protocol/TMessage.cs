// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
namespace Thrift.Protocol
{
  public struct TMessage
  {
    public TMessage(string name, TMessageType type, int seqid) : this()
    {
      Name = name;
      Type = type;
      SeqID = seqid;
    }

    public string Name { get; set; }
    public TMessageType Type { get; set; }
    public int SeqID { get; set; }
  }
}
