using UnityEngine;
using System;
using System.IO;
using Thrift.Transport;

/// <summary>
/// Thrift transport over the engine's WWW: what the protocol writes is buffered, and BeginFlush
/// POSTs the buffered bytes to the service URI through NewConnect's send queue. When the WWW
/// finishes (or fails, or times out) the pending NewProtocol gets the www and the error flag, and
/// the Begin_ callback runs; End_ then reads the reply body through Read.
/// </summary>
public class TUnityWwwClient : TTransport
{
    private string mUri;
    private MemoryStream mOutput = new MemoryStream();
    private MemoryStream mInput = null;

    public TUnityWwwClient(string uri)
    {
        mUri = uri;
    }

    public override bool IsOpen
    {
        get { return true; }
    }

    public override void Open()
    {
    }

    public override void Close()
    {
        mInput = null;
        mOutput.SetLength(0);
    }

    /// <summary>
    /// Reads from the body of the last reply. Before any reply has arrived there is nothing to read.
    /// </summary>
    public override int Read(byte[] buf, int off, int len)
    {
        if (mInput == null)
        {
            throw new TTransportException(TTransportException.ExceptionType.NotOpen, "No response data to read");
        }
        return mInput.Read(buf, off, len);
    }

    public override void Write(byte[] buf, int off, int len)
    {
        mOutput.Write(buf, off, len);
    }

    /// <summary>
    /// The request goes out only through BeginFlush; the reply comes a number of frames later, so
    /// there is no blocking send here.
    /// </summary>
    public override void Flush()
    {
        BeginFlush(null, null);
    }

    /// <summary>
    /// Takes the buffered request, clears the buffer and queues the POST. The returned result
    /// completes when the WWW is done; its AsyncState is the caller's state (the NewProtocol).
    /// </summary>
    public override IAsyncResult BeginFlush(AsyncCallback callback, object state)
    {
        byte[] bytes = mOutput.ToArray();
        mOutput.SetLength(0);
        mInput = null;

        FlushResult result = new FlushResult(state);
        NewConnect.Self.Send(mUri, bytes, (www, isTimeOut) =>
        {
            NewProtocol protocol = state as NewProtocol;
            Exception error = null;
            if (string.IsNullOrEmpty(www.error) == false)
            {
                error = new TTransportException(TTransportException.ExceptionType.Unknown, www.error);
            }
            else if (isTimeOut)
            {
                error = new TTransportException(TTransportException.ExceptionType.TimedOut, "Request timed out: " + mUri);
            }
            else
            {
                mInput = new MemoryStream(www.bytes);
            }

            if (protocol != null)
            {
                protocol.www = www;
                protocol.isError = error != null;
            }
            result.Complete(error);
            if (callback != null)
            {
                callback(result);
            }
        });
        return result;
    }

    /// <summary>
    /// Raises the send's error, if any; otherwise the reply is ready to be read.
    /// </summary>
    public override void EndFlush(IAsyncResult asyncResult)
    {
        FlushResult result = asyncResult as FlushResult;
        if (result == null || result.IsCompleted == false)
        {
            throw new TTransportException(TTransportException.ExceptionType.NotOpen, "The request has not been answered yet");
        }
        base.EndFlush(asyncResult);
    }
}
