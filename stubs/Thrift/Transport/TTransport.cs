// Stand-in for the Apache Thrift C# runtime (Thrift library): plain implementation for running the game's generated service code under .NET.
using System;
using System.Threading;

namespace Thrift.Transport
{
  public abstract class TTransport : IDisposable
  {
    public abstract bool IsOpen { get; }

    public abstract void Open();

    public abstract void Close();

    public abstract int Read(byte[] buf, int off, int len);

    // Reads exactly len bytes; a transport that runs dry first raises EndOfFile.
    public int ReadAll(byte[] buf, int off, int len)
    {
      int got = 0;
      while (got < len)
      {
        int ret = Read(buf, off + got, len - got);
        if (ret <= 0)
        {
          throw new TTransportException(TTransportException.ExceptionType.EndOfFile, "Cannot read, Remote side has closed");
        }
        got += ret;
      }
      return got;
    }

    public virtual void Write(byte[] buf)
    {
      Write(buf, 0, buf.Length);
    }

    public abstract void Write(byte[] buf, int off, int len);

    public virtual void Flush() { }

    // Transports without a real asynchronous send flush at once and report completion straight
    // away; the callback runs before BeginFlush returns.
    public virtual IAsyncResult BeginFlush(AsyncCallback callback, object state)
    {
      Flush();
      FlushResult result = new FlushResult(state);
      result.Complete(null);
      if (callback != null)
      {
        callback(result);
      }
      return result;
    }

    public virtual void EndFlush(IAsyncResult asyncResult)
    {
      FlushResult result = asyncResult as FlushResult;
      if (result != null && result.Error != null)
      {
        throw result.Error;
      }
    }

    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Close();
      }
    }

    // IAsyncResult of a flush: AsyncState is the caller's state; Error holds a failed send.
    public class FlushResult : IAsyncResult
    {
      private readonly object state_;
      private ManualResetEvent handle_;
      private volatile bool completed_;

      public FlushResult(object state)
      {
        state_ = state;
      }

      public Exception Error { get; private set; }

      public void Complete(Exception error)
      {
        Error = error;
        completed_ = true;
        lock (this)
        {
          if (handle_ != null)
          {
            handle_.Set();
          }
        }
      }

      public object AsyncState { get { return state_; } }

      public WaitHandle AsyncWaitHandle
      {
        get
        {
          lock (this)
          {
            if (handle_ == null)
            {
              handle_ = new ManualResetEvent(completed_);
            }
            return handle_;
          }
        }
      }

      public bool CompletedSynchronously { get { return false; } }

      public bool IsCompleted { get { return completed_; } }
    }
  }
}
