// Stands in for the App42 SDK's GiftService (com.shephertz.app42.paas.sdk.csharp.gift): gift counts
// per user and gift requests between users, kept in the stand-in's store file; answers through the
// callback before returning. Any gift name is accepted (no catalogue).
using System;
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.gift
{
    public class GiftService
    {
        internal GiftService() { }

        /// <summary>Gives quantity gifts to each recipient; answers a Gift with no requests.</summary>
        public void DistributeGifts(string giftName, IList<string> recipients, int quantity, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                App42Store.Require(giftName, "giftName");
                CheckRecipients(recipients);
                if (quantity <= 0)
                    throw new App42BadParameterException("Parameter 'quantity' must be more than zero.", App42ErrorCodes.BadParameter);
                StoredGift gift = GiftOf(data, giftName);
                foreach (string recipient in recipients)
                    Add(gift, recipient, quantity);
                return new Gift(new List<Gift.Requests>());
            });
        }

        /// <summary>
        /// Moves one gift from the sender to each recipient; App42BadParameterException (2303) when the
        /// sender holds fewer gifts than recipients. Answers a Gift with no requests.
        /// </summary>
        public void SendGift(string giftName, string sender, IList<string> recipients, string message, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                App42Store.Require(giftName, "giftName");
                App42Store.Require(sender, "sender");
                CheckRecipients(recipients);
                StoredGift gift = GiftOf(data, giftName);
                if (Count(gift, sender) < recipients.Count)
                    throw new App42BadParameterException("User '" + sender + "' does not hold enough '" + giftName + "' gifts to send.",
                        App42ErrorCodes.NotEnoughGifts);
                foreach (string recipient in recipients)
                {
                    Add(gift, sender, -1);
                    Add(gift, recipient, 1);
                }
                return new Gift(new List<Gift.Requests>());
            });
        }

        /// <summary>Records one open request from the sender to each recipient; answers a Gift listing them.</summary>
        public void RequestGift(string giftName, string sender, IList<string> recipients, string message, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                App42Store.Require(giftName, "giftName");
                App42Store.Require(sender, "sender");
                CheckRecipients(recipients);
                StoredGift gift = GiftOf(data, giftName);
                var made = new List<Gift.Requests>();
                foreach (string recipient in recipients)
                {
                    var request = new StoredGiftRequest
                    {
                        RequestId = Guid.NewGuid().ToString("N"),
                        Sender = sender,
                        Recipient = recipient,
                        Message = message,
                    };
                    gift.Requests.Add(request);
                    made.Add(ToRequests(request));
                }
                return new Gift(made);
            });
        }

        /// <summary>Answers a Gift listing the open requests made to the user (oldest first; possibly none).</summary>
        public void GetGiftRequest(string giftName, string userName, App42CallBack callBack)
        {
            App42Store.Call(callBack, false, data =>
            {
                App42Store.Require(giftName, "giftName");
                App42Store.Require(userName, "userName");
                var open = new List<Gift.Requests>();
                StoredGift gift;
                if (data.Gifts.TryGetValue(giftName, out gift))
                    foreach (StoredGiftRequest request in gift.Requests)
                        if (!request.Accepted && request.Recipient == userName)
                            open.Add(ToRequests(request));
                return new Gift(open);
            });
        }

        /// <summary>
        /// The recipient (userName) accepts the request: one gift moves from the recipient to the
        /// requester and the request is closed. App42NotFoundException (2300) for an unknown request;
        /// App42BadParameterException when the user is not its recipient (2301), it was already accepted
        /// (2302) or the recipient holds no gift (2303). Answers a Gift listing the accepted request.
        /// </summary>
        public void AcceptGiftRequest(string requestId, string userName, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                App42Store.Require(requestId, "requestId");
                App42Store.Require(userName, "userName");
                foreach (StoredGift gift in data.Gifts.Values)
                {
                    StoredGiftRequest request = gift.Requests.Find(r => r.RequestId == requestId);
                    if (request == null)
                        continue;
                    if (request.Recipient != userName)
                        throw new App42BadParameterException("Gift request '" + requestId + "' was not made to user '" + userName + "'.",
                            App42ErrorCodes.GiftRequestNotForUser);
                    if (request.Accepted)
                        throw new App42BadParameterException("Gift request '" + requestId + "' was already accepted.",
                            App42ErrorCodes.GiftRequestAlreadyAccepted);
                    if (Count(gift, userName) < 1)
                        throw new App42BadParameterException("User '" + userName + "' holds no gift to give.",
                            App42ErrorCodes.NotEnoughGifts);
                    Add(gift, userName, -1);
                    Add(gift, request.Sender, 1);
                    request.Accepted = true;
                    return new Gift(new List<Gift.Requests> { ToRequests(request) });
                }
                throw new App42NotFoundException("Gift request '" + requestId + "' does not exist.",
                    App42ErrorCodes.GiftRequestNotFound);
            });
        }

        /// <summary>Answers a Gift (no requests); the count itself stays in the store (no caller reads it).</summary>
        public void GetGiftCount(string giftName, string userName, App42CallBack callBack)
        {
            App42Store.Call(callBack, false, data =>
            {
                App42Store.Require(giftName, "giftName");
                App42Store.Require(userName, "userName");
                return new Gift(new List<Gift.Requests>());
            });
        }

        private static void CheckRecipients(IList<string> recipients)
        {
            if (recipients == null || recipients.Count == 0)
                throw new App42BadParameterException("Parameter 'recipients' can not be null or empty.", App42ErrorCodes.BadParameter);
            foreach (string recipient in recipients)
                App42Store.Require(recipient, "recipient");
        }

        private static StoredGift GiftOf(StoreData data, string giftName)
        {
            StoredGift gift;
            if (!data.Gifts.TryGetValue(giftName, out gift))
            {
                gift = new StoredGift();
                data.Gifts[giftName] = gift;
            }
            return gift;
        }

        private static int Count(StoredGift gift, string userName)
        {
            int count;
            return gift.Counts.TryGetValue(userName, out count) ? count : 0;
        }

        private static void Add(StoredGift gift, string userName, int quantity)
        {
            gift.Counts[userName] = Count(gift, userName) + quantity;
        }

        private static Gift.Requests ToRequests(StoredGiftRequest request)
        {
            return new Gift.Requests(request.RequestId, request.Sender, request.Recipient, request.Message);
        }
    }
}
