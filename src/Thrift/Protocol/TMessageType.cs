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
