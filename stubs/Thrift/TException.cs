// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
using System;

namespace Thrift
{
  public class TException : Exception
  {
    public TException() { }
    public TException(string message) : base(message) { }
    public TException(string message, Exception inner) : base(message, inner) { }
  }
}
