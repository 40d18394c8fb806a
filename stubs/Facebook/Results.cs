// Stands in for the Facebook SDK for Unity's result interfaces (Facebook.Unity.IResult, ILoginResult,
// IGraphResult, IAppRequestResult, IShareResult) and the results the FB stand-in answers with.
// Error is null on success; RawResult is the JSON text of ResultDictionary.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

    public interface IGraphResult : IResult { IList<object> ResultList { get; } }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult { string PostId { get; } }

    internal abstract class ResultBase : IResult
    {
        public string Error { get; protected set; }
        public IDictionary<string, object> ResultDictionary { get; protected set; }
        public string RawResult { get; protected set; }
        public bool Cancelled { get; protected set; }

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
        public AccessToken AccessToken { get; private set; }

        public LoginResult(AccessToken token)
        {
            AccessToken = token;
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
            Cancelled = cancelled;
            if (cancelled) ResultDictionary["cancelled"] = true;
            RawResult = JsonConvert.SerializeObject(ResultDictionary);
        }
    }

    internal class GraphResult : ResultBase, IGraphResult
    {
        public IList<object> ResultList { get; private set; }

        public GraphResult(Dictionary<string, object> answer)
        {
            ResultList = new List<object>();
            SetDictionary(answer);
        }

        public GraphResult(string error)
        {
            ResultList = new List<object>();
            SetError(error);
        }
    }

    internal class AppRequestResult : ResultBase, IAppRequestResult
    {
        public string RequestID { get; private set; }
        public IEnumerable<string> To { get; private set; }

        public AppRequestResult(string requestId, List<string> to)
        {
            RequestID = requestId;
            To = to.AsReadOnly();
            SetDictionary(new Dictionary<string, object> { { "request", requestId }, { "to", string.Join(",", to) } });
        }

        public AppRequestResult(string error)
        {
            To = Enumerable.Empty<string>();
            SetError(error);
        }

        private AppRequestResult() { To = Enumerable.Empty<string>(); }

        public static AppRequestResult CancelledResult()
        {
            var result = new AppRequestResult { Cancelled = true };
            result.SetDictionary(new Dictionary<string, object> { { "cancelled", true } });
            return result;
        }
    }

    internal class ShareResult : ResultBase, IShareResult
    {
        public string PostId { get; private set; }

        public ShareResult(string postId, string error = null)
        {
            if (error != null) { SetError(error); return; }
            PostId = postId;
            SetDictionary(new Dictionary<string, object> { { "id", postId } });
        }
    }
}
