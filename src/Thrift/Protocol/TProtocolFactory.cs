using Thrift.Transport;
using Thrift.Protocol;

namespace Thrift.Protocol
{
	/// <summary>
	/// Factory interface for constructing protocol instances.
	/// </summary>
	public interface TProtocolFactory
	{
		/// <summary>
		/// Builds a protocol over the given transport.
		/// </summary>
		TProtocol GetProtocol(TTransport trans);
	}
}
