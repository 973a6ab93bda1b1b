// Stand-in for Proyecto26's RestClient and the RSG promise it returns (neither is served by NuGet):
// Post sends RequestHelper.SimpleForm as a form POST through UnityWebRequest and reads the JSON
// answer with JsonUtility into T. An HTTP error or an unreadable answer goes to Catch. The callbacks
// run on the frame loop (the next frame), as the package runs them on Unity's main thread.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Proyecto26
{
    public class RequestHelper
    {
        public string Uri { get; set; }
        public Dictionary<string, string> SimpleForm { get; set; }
        public Dictionary<string, string> Headers { get; set; }
    }

    public class RequestException : Exception
    {
        public bool IsHttpError { get; }
        public bool IsNetworkError { get; }
        public long StatusCode { get; }
        public string Response { get; }
        public RequestException(string message, bool isHttpError, bool isNetworkError, long statusCode, string response) : base(message)
        {
            IsHttpError = isHttpError; IsNetworkError = isNetworkError; StatusCode = statusCode; Response = response;
        }
    }

    public static class RestClient
    {
        public static RSG.IPromise<T> Post<T>(RequestHelper options)
        {
            var promise = new RSG.Promise<T>();
            // Headers is never applied here, unlike the package, which sets each entry as a
            // request header.
            var www = UnityWebRequest.Post(options.Uri, options.SimpleForm ?? new Dictionary<string, string>());
            www.SendWebRequest();
            Engine.Post(() =>
            {
                if (www.result != UnityWebRequest.Result.Success)
                {
                    promise.Reject(new RequestException(www.error, www.isHttpError, www.isNetworkError, www.responseCode, www.downloadHandler.text));
                    return;
                }
                T body;
                try { body = JsonUtility.FromJson<T>(www.downloadHandler.text); }
                catch (Exception e) { promise.Reject(e); return; }
                promise.Resolve(body);
            });
            return promise;
        }
    }
}

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        IPromise<T> Catch(Action<Exception> onRejected);
    }

    /// <summary>A settled-once promise: handlers run when it settles, or at once when it already has.</summary>
    public class Promise<T> : IPromise<T>
    {
        bool settled;
        T value;
        Exception error;
        readonly List<Action> waiting = new List<Action>();

        /// <summary>
        /// A second Resolve or Reject is ignored here; RSG's Promise throws when an already settled
        /// promise is resolved or rejected again.
        /// </summary>
        public void Resolve(T v) { if (settled) return; settled = true; value = v; Flush(); }
        public void Reject(Exception e) { if (settled) return; settled = true; error = e; Flush(); }
        void Flush() { var w = waiting.ToArray(); waiting.Clear(); foreach (var a in w) a(); }

        internal void Subscribe(Action<T> ok, Action<Exception> fail)
        {
            void Run() { if (error != null) fail(error); else ok(value); }
            if (settled) Run(); else waiting.Add(Run);
        }

        public IPromise Then(Action<T> onResolved)
        {
            var next = new Promise();
            Subscribe(v => { try { onResolved(v); next.Resolve(); } catch (Exception e) { next.Reject(e); } }, next.Reject);
            return next;
        }

        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            var next = new Promise<T>();
            Subscribe(next.Resolve, err => { try { onRejected(err); next.Resolve(default); } catch (Exception e) { next.Reject(e); } });
            return next;
        }
    }

    public class Promise : IPromise
    {
        readonly Promise<object> inner = new Promise<object>();
        public void Resolve() => inner.Resolve(null);
        public void Reject(Exception e) => inner.Reject(e);

        public IPromise Then(Action onResolved) => inner.Then(_ => onResolved());

        public IPromise Catch(Action<Exception> onRejected)
        {
            var next = new Promise();
            inner.Subscribe(_ => next.Resolve(), err => { try { onRejected(err); next.Resolve(); } catch (Exception e) { next.Reject(e); } });
            return next;
        }
    }
}
