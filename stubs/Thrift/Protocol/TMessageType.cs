// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
// The message types that TMessage and the protocols in this assembly use.
using System;

namespace Thrift.Protocol
{
  /// <summary>
  /// Thrift message types; the numbers are written on the wire and must not change.
  /// </summary>
  public enum TMessageType {
    Call = 1,
    Reply = 2,
    Exception = 3,
    Oneway = 4,
  }
}
