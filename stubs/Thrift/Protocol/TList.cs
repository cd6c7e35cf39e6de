// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
namespace Thrift.Protocol
{
  public struct TList
  {
    public TList(TType elementType, int count) : this()
    {
      ElementType = elementType;
      Count = count;
    }

    public TType ElementType { get; set; }
    public int Count { get; set; }
  }
}
