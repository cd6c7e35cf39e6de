// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
namespace Thrift.Protocol
{
  public struct TStruct
  {
    public TStruct(string name) : this() { Name = name; }

    public string Name { get; set; }
  }
}
