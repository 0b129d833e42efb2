// Stand-in for the Facebook Unity SDK (sign-in and social service): not the real SDK. The result
// types that FB's calls hand to their callbacks.
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppLinkResult : IResult
    {
    }

    /// <summary>One class serves every result interface; members that do not apply stay null.</summary>
    internal class FBResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IAppLinkResult
    {
        public FBResult(string rawResult, string error = null)
        {
            RawResult = rawResult;
            Dictionary<string, object> answer = Json.Deserialize(rawResult) as Dictionary<string, object>;
            Error = error;
            // A Graph answer of the form {"error":{"message":...}} is an error too.
            if (Error == null && answer != null && answer.ContainsKey("error"))
            {
                Dictionary<string, object> e = answer["error"] as Dictionary<string, object>;
                Error = e != null && e.ContainsKey("message") ? string.Format("{0}", e["message"]) : string.Format("{0}", answer["error"]);
            }
        }

        public string Error { get; private set; }
        public string RawResult { get; private set; }
        public IEnumerable<string> To { get; set; }
        public string PostId { get; set; }
    }
}
