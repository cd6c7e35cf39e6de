/*
 * Thrift contracts: TAbstractBase writes itself to a protocol, TBase also reads itself back, and
 * TProcessor handles a message between two protocols.
 */
using Thrift.Transport;
using Thrift.Protocol;

namespace Thrift.Protocol
{
	public interface TAbstractBase
	{
	  void Write(TProtocol tProtocol);
	}

    /// <exception cref="TProtocolException" />
    public interface TBase : TAbstractBase
    {
        void Read(TProtocol tProtocol);
    }
}

namespace Thrift
{
	public interface TProcessor
	{
		bool Process(TProtocol iprot, TProtocol oprot);
	}
}
