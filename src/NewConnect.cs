/*
 * Sends queued HTTP requests one at a time from a coroutine that Awake starts. Send only appends
 * to the queue. On a later frame, Process takes the oldest request and waits for its WWW to
 * finish, report an error, or run for 30 seconds. It then calls the request's callback with the
 * WWW and a flag that is true only when the time limit cut the wait short.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewConnect : MonoBehaviour
{
    /// <summary>
    /// Each instance's Awake overwrites Self, so it refers to the most recently awakened one.
    /// </summary>
    public static NewConnect Self = null;

    List<Request> mSends = new List<Request>();

    public class Request
    {
        public string url;
        public byte[] bytes;
        public Action<WWW, bool> callback;
    }

    void Awake()
    {
        Self = this;
        StartCoroutine(Process());
    }

    void Update()
    {
    }

    public void Send(string url, byte[] bytes, Action<WWW, bool> callback)
    {
        Request request = new Request();
        request.url = url;
        request.bytes = bytes;
        request.callback = callback;
        mSends.Add(request);
    }

    IEnumerator Process()
    {
        while (true)
        {
            if (mSends.Count > 0)
            {
                Request request = mSends[0];
                mSends.RemoveAt(0);

                // Passing a byte array as post data makes WWW send a POST.
                WWW www = new WWW(request.url, request.bytes);
                float sum = 0;
                while (www.isDone == false)
                {
                    if (string.IsNullOrEmpty(www.error) == false)
                    {
                        break;
                    }
                    // sum adds up Time.deltaTime, so the limit is 30 seconds of scaled frame time
                    // rather than wall-clock time.
                    if (sum >= 30)
                    {
                        break;
                    }
                    sum += Time.deltaTime;

                    yield return null;
                }

                if (string.IsNullOrEmpty(www.error) == false)
                {
                    Debug.Log(www.error);
                    ExceptionHandler.Self.HandleLog(www.error, string.Empty, (int)ExceptionHandler.eERROR.kWWWCustomError, "WWW Error");

                    // The WWW is disposed as soon as the callback returns, so the callback must
                    // read what it needs before returning.
                    request.callback(www, false);
                    www.Dispose();
                }
                else
                {
                    // No error and not done means the time limit ended the wait. The callback gets
                    // true, and disposal waits until the download completes.
                    if (www.isDone == false)
                    {
                        request.callback(www, true);
                        StartCoroutine(WWWDispose(www));
                    }
                    else
                    {
                        request.callback(www, false);
                    }
                }
            }

            yield return null;
        }
    }

    IEnumerator WWWDispose(WWW www)
    {
        yield return www;
        www.Dispose();
    }
}
