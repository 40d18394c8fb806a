// Stands in for the Facebook SDK for Unity's result interfaces (Facebook.Unity.IResult, ILoginResult,
// IGraphResult, IAppRequestResult, IShareResult) and the results the FB stand-in answers with.
// Error is null on success; RawResult is the JSON text of ResultDictionary.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.Unity
{
    /// <summary>
    /// This stub's IResult has no Cancelled property, unlike the Facebook SDK's IResult, which has
    /// one; here a cancelled dialog or login shows only as a "cancelled" key in ResultDictionary.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    public interface IAppRequestResult : IResult { }

    public interface IShareResult : IResult { }

    internal abstract class ResultBase : IResult
    {
        public string Error { get; protected set; }
        public IDictionary<string, object> ResultDictionary { get; protected set; }
        public string RawResult { get; protected set; }

        protected void SetDictionary(Dictionary<string, object> dictionary)
        {
            ResultDictionary = dictionary;
            RawResult = JsonConvert.SerializeObject(dictionary);
        }

        protected void SetError(string error)
        {
            Error = error;
            SetDictionary(new Dictionary<string, object> { { "error", error } });
        }

        public override string ToString() { return RawResult; }
    }

    internal class LoginResult : ResultBase, ILoginResult
    {
        public LoginResult(AccessToken token)
        {
            SetDictionary(new Dictionary<string, object>
            {
                { "access_token", token.TokenString },
                { "user_id", token.UserId },
                { "permissions", string.Join(",", token.Permissions) }
            });
        }

        public LoginResult(string error, bool cancelled)
        {
            SetError(error);
            if (cancelled) ResultDictionary["cancelled"] = true;
            RawResult = JsonConvert.SerializeObject(ResultDictionary);
        }
    }

    internal class GraphResult : ResultBase, IGraphResult
    {
        public GraphResult(Dictionary<string, object> answer) { SetDictionary(answer); }

        public GraphResult(string error) { SetError(error); }
    }

    internal class AppRequestResult : ResultBase, IAppRequestResult
    {
        public AppRequestResult(string requestId, List<string> to)
        {
            SetDictionary(new Dictionary<string, object> { { "request", requestId }, { "to", string.Join(",", to) } });
        }

        public AppRequestResult(string error) { SetError(error); }

        private AppRequestResult() { }

        public static AppRequestResult CancelledResult()
        {
            var result = new AppRequestResult();
            result.SetDictionary(new Dictionary<string, object> { { "cancelled", true } });
            return result;
        }
    }

    internal class ShareResult : ResultBase, IShareResult
    {
        /// <summary>A post, an error, or (neither) a cancelled dialog.</summary>
        public ShareResult(string postId, string error = null)
        {
            if (error != null) SetError(error);
            else if (postId == null) SetDictionary(new Dictionary<string, object> { { "cancelled", true } });
            else SetDictionary(new Dictionary<string, object> { { "id", postId } });
        }
    }
}
