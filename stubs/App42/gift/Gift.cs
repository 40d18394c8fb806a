// Stands in for the App42 SDK's gift answer (com.shephertz.app42.paas.sdk.csharp.gift.Gift) and its
// nested Gift.Requests: the gift requests a GiftService call answers with.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.gift
{
    public class Gift
    {
        private readonly IList<Requests> requestsList;

        internal Gift(IList<Requests> requestsList)
        {
            this.requestsList = requestsList;
        }

        public IList<Requests> GetRequestsList()
        {
            return requestsList;
        }

        public class Requests
        {
            private readonly string requestId;
            private readonly string sender;
            private readonly string recipient;
            private readonly string message;

            internal Requests(string requestId, string sender, string recipient, string message)
            {
                this.requestId = requestId;
                this.sender = sender;
                this.recipient = recipient;
                this.message = message;
            }

            public string GetRequestId() { return requestId; }
            public string GetSender() { return sender; }
            public string GetRecipient() { return recipient; }
            public string GetMessage() { return message; }
        }
    }
}
