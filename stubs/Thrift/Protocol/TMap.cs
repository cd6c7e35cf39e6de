// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
namespace Thrift.Protocol
{
  public struct TMap
  {
    public TMap(TType keyType, TType valueType, int count) : this()
    {
      KeyType = keyType;
      ValueType = valueType;
      Count = count;
    }

    public TType KeyType { get; set; }
    public TType ValueType { get; set; }
    public int Count { get; set; }
  }
}
