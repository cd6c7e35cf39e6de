/*
 * Sends remote procedure calls for social requests, gifts, purchases, rewards, invites and
 * episodes over Thrift, and reads back each typed reply. Most operations have five methods: the
 * blocking call runs Begin then End; Begin only calls send; End waits for the flush and then calls
 * recv. send writes one Call message to the shared oprot_ and starts flushing it, and recv reads
 * the next message from the shared iprot_. It then returns the success value or throws the
 * declared or application exception. All calls on one Client share oprot_, iprot_ and seqid_, so
 * each call's send and recv must finish before the next call starts.
 */
namespace com.eldaza.ph.gen
{
    public partial class RainbowHeroesService
    {
        public partial class Client
        {
            /// <summary>
            /// Starts the call without waiting for the reply. It only writes the request and begins
            /// flushing it. The callback and state go straight to the transport's BeginFlush, and
            /// the returned handle must later be passed to End_updateSocialRequestHistory to finish
            /// the flush and read the answer.
            /// </summary>
            public System.IAsyncResult Begin_updateSocialRequestHistory(System.AsyncCallback callback, object state, HeaderP headerP, int id, int requestCode, short episodeNo, System.Collections.Generic.List<string> socialPlatformIds, System.Collections.Generic.List<string> inviteTokens)
            {
              return send_updateSocialRequestHistory(callback, state, headerP, id, requestCode, episodeNo, socialPlatformIds, inviteTokens);
            }

            /// <summary>
            /// Finishes the flush before reading, so a transport error while sending surfaces here,
            /// before recv blocks on iprot_ for the reply. Calling this twice for one handle would
            /// try to read a second reply that was never requested.
            /// </summary>
            public sbyte End_updateSocialRequestHistory(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_updateSocialRequestHistory();
            }

            /// <summary>
            /// Blocking form. With null callback and state, nothing runs when the flush completes,
            /// and End then waits for both the flush and the reply on the calling thread.
            /// </summary>
            public sbyte updateSocialRequestHistory(HeaderP headerP, int id, int requestCode, short episodeNo, System.Collections.Generic.List<string> socialPlatformIds, System.Collections.Generic.List<string> inviteTokens)
            {
              System.IAsyncResult asyncResult = Begin_updateSocialRequestHistory(null, null, headerP, id, requestCode, episodeNo, socialPlatformIds, inviteTokens);
              return End_updateSocialRequestHistory(asyncResult);
            }

            /// <summary>
            /// Writes one complete Call message in a fixed order: the header with the method name
            /// and the current seqid_, then the args struct, then the message end. Only after that
            /// does BeginFlush push the buffered bytes out. If any write throws, nothing is
            /// flushed, and the handle is never returned.
            /// </summary>
            public System.IAsyncResult send_updateSocialRequestHistory(System.AsyncCallback callback, object state, HeaderP headerP, int id, int requestCode, short episodeNo, System.Collections.Generic.List<string> socialPlatformIds, System.Collections.Generic.List<string> inviteTokens)
            {
              // The server dispatches on this method name string, so it must match the service
              // definition exactly. A mismatch comes back as an Exception message, not a result.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("updateSocialRequestHistory", Thrift.Protocol.TMessageType.Call, seqid_));
              updateSocialRequestHistory_args args = new updateSocialRequestHistory_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.RequestCode = requestCode;
              args.EpisodeNo = episodeNo;
              args.SocialPlatformIds = socialPlatformIds;
              args.InviteTokens = inviteTokens;
              // Serialises every field set above. The episode number travels as a short, and the
              // two string lists go as written.
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Reads the reply synchronously and turns it into a return value or an exception. It
            /// checks neither the reply's method name nor its sequence id, so whatever message
            /// comes next on iprot_ is taken as this call's answer. Calls must therefore be
            /// received in the order they were sent.
            /// </summary>
            public sbyte recv_updateSocialRequestHistory()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              // A server failure outside the declared results arrives as an Exception message
              // holding a TApplicationException instead of a result struct.
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                // ReadMessageEnd runs before the throw. This consumes the whole message, so the
                // next read on iprot_ starts at a message boundary.
                iprot_.ReadMessageEnd();
                throw appException;
              }
              updateSocialRequestHistory_result result = new updateSocialRequestHistory_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              // Result fields are checked in a fixed order: a set success is returned first, and
              // only then is the declared rhe exception rethrown as it is. For example, a reply
              // whose struct has only rhe set throws that Rhe object to whoever called
              // updateSocialRequestHistory or End_updateSocialRequestHistory.
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              // Reached when the result struct arrives with neither field set. The caller then
              // gets a MissingResult exception instead of the sbyte default of 0, so a zero return
              // always comes from the server.
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "updateSocialRequestHistory failed: unknown result");
            }

            /// <summary>
            /// Asks for a reward tied to another user's social request, identified by senderId and
            /// requestCode. The reply is a list of ints, taken from End_requestSocialRequestReward.
            /// </summary>
            public System.IAsyncResult Begin_requestSocialRequestReward(System.AsyncCallback callback, object state, HeaderP headerP, int id, int senderId, int requestCode)
            {
              return send_requestSocialRequestReward(callback, state, headerP, id, senderId, requestCode);
            }

            /// <summary>
            /// Returns the list exactly as the result struct held it under success. Its length and
            /// the meaning of its entries are set by the server, not by this client.
            /// </summary>
            public System.Collections.Generic.List<int> End_requestSocialRequestReward(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_requestSocialRequestReward();
            }

            /// <summary>
            /// Blocks the calling thread until the reward list or an exception arrives. A transport
            /// failure, an application exception and the declared rhe all propagate to the caller
            /// unchanged.
            /// </summary>
            public System.Collections.Generic.List<int> requestSocialRequestReward(HeaderP headerP, int id, int senderId, int requestCode)
            {
              System.IAsyncResult asyncResult = Begin_requestSocialRequestReward(null, null, headerP, id, senderId, requestCode);
              return End_requestSocialRequestReward(asyncResult);
            }

            public System.IAsyncResult send_requestSocialRequestReward(System.AsyncCallback callback, object state, HeaderP headerP, int id, int senderId, int requestCode)
            {
              // Same message layout as every other send. Only the method name and the args type
              // differ, so copying this pattern for a new operation means changing both together.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("requestSocialRequestReward", Thrift.Protocol.TMessageType.Call, seqid_));
              requestSocialRequestReward_args args = new requestSocialRequestReward_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.SenderId = senderId;
              args.RequestCode = requestCode;
              // Writes the header, both ids and the request code as one struct. Nothing is checked
              // on the client side, so zero or negative ids are sent unchanged.
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Follows the same three-way outcome as the other recv methods: an application
            /// exception, the declared rhe, or a list when success is set.
            /// </summary>
            public System.Collections.Generic.List<int> recv_requestSocialRequestReward()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              requestSocialRequestReward_result result = new requestSocialRequestReward_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              // A list is returned only when success is flagged as set. A reply with the flag
              // missing falls through to the rhe check and then to MissingResult.
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "requestSocialRequestReward failed: unknown result");
            }

            /// <summary>
            /// Requests the gift history filtered by giftType. The enum value is written in the
            /// args struct, and any filtering happens on the server.
            /// </summary>
            public System.IAsyncResult Begin_loadGiftHistory(System.AsyncCallback callback, object state, HeaderP headerP, int id, GiftType giftType)
            {
              return send_loadGiftHistory(callback, state, headerP, id, giftType);
            }

            /// <summary>
            /// Returns a List&lt;GiftP&gt; read from the reply once the flush has completed.
            /// </summary>
            public System.Collections.Generic.List<GiftP> End_loadGiftHistory(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_loadGiftHistory();
            }

            /// <summary>
            /// Synchronous wrapper over Begin/End with no callback. The thread waits for the
            /// network round trip.
            /// </summary>
            public System.Collections.Generic.List<GiftP> loadGiftHistory(HeaderP headerP, int id, GiftType giftType)
            {
              System.IAsyncResult asyncResult = Begin_loadGiftHistory(null, null, headerP, id, giftType);
              return End_loadGiftHistory(asyncResult);
            }

            public System.IAsyncResult send_loadGiftHistory(System.AsyncCallback callback, object state, HeaderP headerP, int id, GiftType giftType)
            {
              // Header, then args, then message end. The server reads this order, so the write
              // calls must stay in this order.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("loadGiftHistory", Thrift.Protocol.TMessageType.Call, seqid_));
              loadGiftHistory_args args = new loadGiftHistory_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.GiftType = giftType;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Decodes the reply into loadGiftHistory_result before examining it. The struct's Read
            /// also fills the __isset flags that the branches below test.
            /// </summary>
            public System.Collections.Generic.List<GiftP> recv_loadGiftHistory()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              loadGiftHistory_result result = new loadGiftHistory_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              // Success is tested before rhe. If both flags were set, the list is returned and the
              // exception is ignored.
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "loadGiftHistory failed: unknown result");
            }

            /// <summary>
            /// Sends an update for a single gift, chosen by giftId, for the user id. The server's
            /// status code comes back as an sbyte.
            /// </summary>
            public System.IAsyncResult Begin_updateGiftHistory(System.AsyncCallback callback, object state, HeaderP headerP, int id, int giftId)
            {
              return send_updateGiftHistory(callback, state, headerP, id, giftId);
            }

            /// <summary>
            /// EndFlush must run before recv. Reading first could block waiting for a reply to a
            /// request that has not been fully sent.
            /// </summary>
            public sbyte End_updateGiftHistory(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_updateGiftHistory();
            }

            public sbyte updateGiftHistory(HeaderP headerP, int id, int giftId)
            {
              System.IAsyncResult asyncResult = Begin_updateGiftHistory(null, null, headerP, id, giftId);
              return End_updateGiftHistory(asyncResult);
            }

            /// <summary>
            /// Stamps the call with the current seqid_. The methods shown never change that value,
            /// and recv never compares it.
            /// </summary>
            public System.IAsyncResult send_updateGiftHistory(System.AsyncCallback callback, object state, HeaderP headerP, int id, int giftId)
            {
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("updateGiftHistory", Thrift.Protocol.TMessageType.Call, seqid_));
              updateGiftHistory_args args = new updateGiftHistory_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.GiftId = giftId;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// The sbyte status is passed back as sent. This client attaches no meaning to
            /// particular codes.
            /// </summary>
            public sbyte recv_updateGiftHistory()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              updateGiftHistory_result result = new updateGiftHistory_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "updateGiftHistory failed: unknown result");
            }

            /// <summary>
            /// Starts a crystal purchase identified by an in-app purchase id, with friendId as an
            /// extra argument. The status code arrives through End_buyCrystal.
            /// </summary>
            public System.IAsyncResult Begin_buyCrystal(System.AsyncCallback callback, object state, HeaderP headerP, int id, int inAppPurchaseId, int friendId)
            {
              return send_buyCrystal(callback, state, headerP, id, inAppPurchaseId, friendId);
            }

            public sbyte End_buyCrystal(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_buyCrystal();
            }

            /// <summary>
            /// Blocking purchase call. An exception here can come from sending, from a server-side
            /// TApplicationException, or from the declared rhe, and each reaches the caller as
            /// thrown.
            /// </summary>
            public sbyte buyCrystal(HeaderP headerP, int id, int inAppPurchaseId, int friendId)
            {
              System.IAsyncResult asyncResult = Begin_buyCrystal(null, null, headerP, id, inAppPurchaseId, friendId);
              return End_buyCrystal(asyncResult);
            }

            public System.IAsyncResult send_buyCrystal(System.AsyncCallback callback, object state, HeaderP headerP, int id, int inAppPurchaseId, int friendId)
            {
              // Writes the purchase request with the fields in the order assigned below. Each
              // field is a plain int, so no conversion happens before writing.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("buyCrystal", Thrift.Protocol.TMessageType.Call, seqid_));
              buyCrystal_args args = new buyCrystal_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.InAppPurchaseId = inAppPurchaseId;
              args.FriendId = friendId;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// The same reply handling as the other sbyte operations. MissingResult is thrown only
            /// when neither success nor rhe is flagged.
            /// </summary>
            public sbyte recv_buyCrystal()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              buyCrystal_result result = new buyCrystal_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "buyCrystal failed: unknown result");
            }

            /// <summary>
            /// Mobile variant of the crystal purchase. It also carries the platform type and four
            /// store strings: product id, transaction id, receipt and signature, all passed through
            /// untouched to send.
            /// </summary>
            public System.IAsyncResult Begin_buyCrystalMobile(System.AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int friendId, string productId, string transId, string receipt, string signature)
            {
              return send_buyCrystalMobile(callback, state, headerP, platformType, id, friendId, productId, transId, receipt, signature);
            }

            /// <summary>
            /// Completes the flush and reads the sbyte status. Any verification of the receipt and
            /// signature happens on the server, since this side only forwards them.
            /// </summary>
            public sbyte End_buyCrystalMobile(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_buyCrystalMobile();
            }

            public sbyte buyCrystalMobile(HeaderP headerP, PlatformType platformType, int id, int friendId, string productId, string transId, string receipt, string signature)
            {
              System.IAsyncResult asyncResult = Begin_buyCrystalMobile(null, null, headerP, platformType, id, friendId, productId, transId, receipt, signature);
              return End_buyCrystalMobile(asyncResult);
            }

            /// <summary>
            /// Copies all eight arguments into buyCrystalMobile_args before writing. The strings
            /// are not trimmed, checked or encoded here, so whatever the caller passes is what
            /// args.Write serialises.
            /// </summary>
            public System.IAsyncResult send_buyCrystalMobile(System.AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int friendId, string productId, string transId, string receipt, string signature)
            {
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("buyCrystalMobile", Thrift.Protocol.TMessageType.Call, seqid_));
              buyCrystalMobile_args args = new buyCrystalMobile_args();
              args.HeaderP = headerP;
              args.PlatformType = platformType;
              args.Id = id;
              args.FriendId = friendId;
              args.ProductId = productId;
              args.TransId = transId;
              args.Receipt = receipt;
              args.Signature = signature;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Reads the mobile purchase outcome. An Exception message is consumed fully before its
            /// TApplicationException is thrown, which keeps the stream aligned for the next call.
            /// </summary>
            public sbyte recv_buyCrystalMobile()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              buyCrystalMobile_result result = new buyCrystalMobile_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "buyCrystalMobile failed: unknown result");
            }

            /// <summary>
            /// Buys a single item by productId. Here productId is an int, unlike the string product
            /// id of buyCrystalMobile.
            /// </summary>
            public System.IAsyncResult Begin_buyItem(System.AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId)
            {
              return send_buyItem(callback, state, headerP, platformType, id, productId);
            }

            public sbyte End_buyItem(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_buyItem();
            }

            /// <summary>
            /// Blocking item purchase. Returns the server's sbyte status or throws.
            /// </summary>
            public sbyte buyItem(HeaderP headerP, PlatformType platformType, int id, int productId)
            {
              System.IAsyncResult asyncResult = Begin_buyItem(null, null, headerP, platformType, id, productId);
              return End_buyItem(asyncResult);
            }

            /// <summary>
            /// Writes the header, platform type, user id and product id as one struct.
            /// </summary>
            public System.IAsyncResult send_buyItem(System.AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId)
            {
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("buyItem", Thrift.Protocol.TMessageType.Call, seqid_));
              buyItem_args args = new buyItem_args();
              args.HeaderP = headerP;
              args.PlatformType = platformType;
              args.Id = id;
              args.ProductId = productId;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Same outcome order as the other recv methods: application exception, then success,
            /// then rhe, then MissingResult.
            /// </summary>
            public sbyte recv_buyItem()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              buyItem_result result = new buyItem_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "buyItem failed: unknown result");
            }

            /// <summary>
            /// Item purchase with an explicit quantity. The value is an int sent as is, so, for
            /// example, a quantity of 0 or -1 is written unchanged and only the server can reject
            /// it.
            /// </summary>
            public System.IAsyncResult Begin_buyItemQuantity(System.AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId, int quantity)
            {
              return send_buyItemQuantity(callback, state, headerP, platformType, id, productId, quantity);
            }

            public sbyte End_buyItemQuantity(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_buyItemQuantity();
            }

            /// <summary>
            /// Blocks until the quantity purchase reply arrives. The arguments flow unchanged
            /// through Begin into send.
            /// </summary>
            public sbyte buyItemQuantity(HeaderP headerP, PlatformType platformType, int id, int productId, int quantity)
            {
              System.IAsyncResult asyncResult = Begin_buyItemQuantity(null, null, headerP, platformType, id, productId, quantity);
              return End_buyItemQuantity(asyncResult);
            }

            public System.IAsyncResult send_buyItemQuantity(System.AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId, int quantity)
            {
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("buyItemQuantity", Thrift.Protocol.TMessageType.Call, seqid_));
              buyItemQuantity_args args = new buyItemQuantity_args();
              args.HeaderP = headerP;
              args.PlatformType = platformType;
              args.Id = id;
              args.ProductId = productId;
              // Quantity is the only field that sets this args struct apart from buyItem_args.
              args.Quantity = quantity;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Returns the sbyte status for the quantity purchase. The status does not echo the
            /// quantity bought.
            /// </summary>
            public sbyte recv_buyItemQuantity()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              buyItemQuantity_result result = new buyItemQuantity_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "buyItemQuantity failed: unknown result");
            }

            /// <summary>
            /// Asks for a free-crystal reward using only the header and user id. The reward arrives
            /// as a list of ints.
            /// </summary>
            public System.IAsyncResult Begin_requestFreeCrystalReward(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              return send_requestFreeCrystalReward(callback, state, headerP, id);
            }

            public System.Collections.Generic.List<int> End_requestFreeCrystalReward(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_requestFreeCrystalReward();
            }

            /// <summary>
            /// Blocking form. The list it returns is the server's success value, read in
            /// recv_requestFreeCrystalReward.
            /// </summary>
            public System.Collections.Generic.List<int> requestFreeCrystalReward(HeaderP headerP, int id)
            {
              System.IAsyncResult asyncResult = Begin_requestFreeCrystalReward(null, null, headerP, id);
              return End_requestFreeCrystalReward(asyncResult);
            }

            public System.IAsyncResult send_requestFreeCrystalReward(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              // Both arguments go into requestFreeCrystalReward_args, the smallest args shape in
              // this class, and are flushed together.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("requestFreeCrystalReward", Thrift.Protocol.TMessageType.Call, seqid_));
              requestFreeCrystalReward_args args = new requestFreeCrystalReward_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// An empty list is still a success, as long as the success flag is set. Only a missing
            /// flag leads to the rhe check or to MissingResult.
            /// </summary>
            public System.Collections.Generic.List<int> recv_requestFreeCrystalReward()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              requestFreeCrystalReward_result result = new requestFreeCrystalReward_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "requestFreeCrystalReward failed: unknown result");
            }

            /// <summary>
            /// Records a review state for the user id. No other input is sent apart from the
            /// header.
            /// </summary>
            public System.IAsyncResult Begin_updateReviewState(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              return send_updateReviewState(callback, state, headerP, id);
            }

            public sbyte End_updateReviewState(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_updateReviewState();
            }

            /// <summary>
            /// Blocking wrapper. Returns the server's sbyte status.
            /// </summary>
            public sbyte updateReviewState(HeaderP headerP, int id)
            {
              System.IAsyncResult asyncResult = Begin_updateReviewState(null, null, headerP, id);
              return End_updateReviewState(asyncResult);
            }

            public System.IAsyncResult send_updateReviewState(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              // Opens the Call message under the method name updateReviewState. A different name
              // here would route the call to another server handler.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("updateReviewState", Thrift.Protocol.TMessageType.Call, seqid_));
              updateReviewState_args args = new updateReviewState_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Decodes updateReviewState_result. The branch order means an rhe is thrown only when
            /// no success value was set.
            /// </summary>
            public sbyte recv_updateReviewState()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              updateReviewState_result result = new updateReviewState_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "updateReviewState failed: unknown result");
            }

            /// <summary>
            /// Records a like state for the user id. It has the same argument shape as
            /// updateReviewState but uses its own method name and args type.
            /// </summary>
            public System.IAsyncResult Begin_updateLikeState(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              return send_updateLikeState(callback, state, headerP, id);
            }

            public sbyte End_updateLikeState(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_updateLikeState();
            }

            /// <summary>
            /// Blocks for the sbyte status of the like update.
            /// </summary>
            public sbyte updateLikeState(HeaderP headerP, int id)
            {
              System.IAsyncResult asyncResult = Begin_updateLikeState(null, null, headerP, id);
              return End_updateLikeState(asyncResult);
            }

            public System.IAsyncResult send_updateLikeState(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              // The method name written here is what makes this call differ from updateReviewState
              // on the wire.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("updateLikeState", Thrift.Protocol.TMessageType.Call, seqid_));
              updateLikeState_args args = new updateLikeState_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Reads the like update's reply. An unexpected Exception message is fully consumed
            /// before it is thrown.
            /// </summary>
            public sbyte recv_updateLikeState()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              updateLikeState_result result = new updateLikeState_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "updateLikeState failed: unknown result");
            }

            /// <summary>
            /// Requests the daily bonus reward for the user id. The reward arrives as a list of
            /// ints from End_requestDailyBonusReward.
            /// </summary>
            public System.IAsyncResult Begin_requestDailyBonusReward(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              return send_requestDailyBonusReward(callback, state, headerP, id);
            }

            public System.Collections.Generic.List<int> End_requestDailyBonusReward(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_requestDailyBonusReward();
            }

            /// <summary>
            /// Synchronous call. Whether repeated calls in one day succeed is decided by the
            /// server, and this client sends each call as a fresh request.
            /// </summary>
            public System.Collections.Generic.List<int> requestDailyBonusReward(HeaderP headerP, int id)
            {
              System.IAsyncResult asyncResult = Begin_requestDailyBonusReward(null, null, headerP, id);
              return End_requestDailyBonusReward(asyncResult);
            }

            public System.IAsyncResult send_requestDailyBonusReward(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              // Writes the header and id under the method name requestDailyBonusReward.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("requestDailyBonusReward", Thrift.Protocol.TMessageType.Call, seqid_));
              requestDailyBonusReward_args args = new requestDailyBonusReward_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Returns the bonus list or throws. The rhe instance is rethrown as the server's reply
            /// carried it.
            /// </summary>
            public System.Collections.Generic.List<int> recv_requestDailyBonusReward()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              requestDailyBonusReward_result result = new requestDailyBonusReward_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "requestDailyBonusReward failed: unknown result");
            }

            /// <summary>
            /// Sends a list of invite tokens for the user id. The server answers with a list of
            /// ints.
            /// </summary>
            public System.IAsyncResult Begin_inviteFriends(System.AsyncCallback callback, object state, HeaderP headerP, int id, System.Collections.Generic.List<string> inviteTokens)
            {
              return send_inviteFriends(callback, state, headerP, id, inviteTokens);
            }

            public System.Collections.Generic.List<int> End_inviteFriends(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_inviteFriends();
            }

            /// <summary>
            /// Blocking invite call. The token list is handed on through Begin and send without
            /// inspection.
            /// </summary>
            public System.Collections.Generic.List<int> inviteFriends(HeaderP headerP, int id, System.Collections.Generic.List<string> inviteTokens)
            {
              System.IAsyncResult asyncResult = Begin_inviteFriends(null, null, headerP, id, inviteTokens);
              return End_inviteFriends(asyncResult);
            }

            public System.IAsyncResult send_inviteFriends(System.AsyncCallback callback, object state, HeaderP headerP, int id, System.Collections.Generic.List<string> inviteTokens)
            {
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("inviteFriends", Thrift.Protocol.TMessageType.Call, seqid_));
              inviteFriends_args args = new inviteFriends_args();
              args.HeaderP = headerP;
              args.Id = id;
              // The list goes into args as given, so a null or empty list reaches args.Write
              // without any check here.
              args.InviteTokens = inviteTokens;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Returns the server's int list for the invite request, under the usual outcome rules.
            /// </summary>
            public System.Collections.Generic.List<int> recv_inviteFriends()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              inviteFriends_result result = new inviteFriends_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "inviteFriends failed: unknown result");
            }

            /// <summary>
            /// Loads the invited friends for the user id. The result is a list of strings instead
            /// of ints.
            /// </summary>
            public System.IAsyncResult Begin_loadInvitedFriends(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              return send_loadInvitedFriends(callback, state, headerP, id);
            }

            public System.Collections.Generic.List<string> End_loadInvitedFriends(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_loadInvitedFriends();
            }

            /// <summary>
            /// Blocks until the string list or an exception arrives.
            /// </summary>
            public System.Collections.Generic.List<string> loadInvitedFriends(HeaderP headerP, int id)
            {
              System.IAsyncResult asyncResult = Begin_loadInvitedFriends(null, null, headerP, id);
              return End_loadInvitedFriends(asyncResult);
            }

            public System.IAsyncResult send_loadInvitedFriends(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              // Writes a request that carries only the header and the id.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("loadInvitedFriends", Thrift.Protocol.TMessageType.Call, seqid_));
              loadInvitedFriends_args args = new loadInvitedFriends_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Returns the string list from the success field when it is set. Otherwise it throws
            /// rhe or MissingResult.
            /// </summary>
            public System.Collections.Generic.List<string> recv_loadInvitedFriends()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              loadInvitedFriends_result result = new loadInvitedFriends_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "loadInvitedFriends failed: unknown result");
            }

            /// <summary>
            /// Requests opening an episode for the user id. No episode number is sent, and the
            /// reply is an sbyte status.
            /// </summary>
            public System.IAsyncResult Begin_requestOpenEpisode(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              return send_requestOpenEpisode(callback, state, headerP, id);
            }

            public sbyte End_requestOpenEpisode(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_requestOpenEpisode();
            }

            /// <summary>
            /// Blocking form of the open-episode request.
            /// </summary>
            public sbyte requestOpenEpisode(HeaderP headerP, int id)
            {
              System.IAsyncResult asyncResult = Begin_requestOpenEpisode(null, null, headerP, id);
              return End_requestOpenEpisode(asyncResult);
            }

            public System.IAsyncResult send_requestOpenEpisode(System.AsyncCallback callback, object state, HeaderP headerP, int id)
            {
              // Writes the call under the method name requestOpenEpisode with the header and id.
              oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("requestOpenEpisode", Thrift.Protocol.TMessageType.Call, seqid_));
              requestOpenEpisode_args args = new requestOpenEpisode_args();
              args.HeaderP = headerP;
              args.Id = id;
              args.Write(oprot_);
              oprot_.WriteMessageEnd();
              return oprot_.Transport.BeginFlush(callback, state);
            }

            /// <summary>
            /// Reads the open-episode reply. Success, rhe and MissingResult are checked in the same
            /// order as in every other recv method here.
            /// </summary>
            public sbyte recv_requestOpenEpisode()
            {
              Thrift.Protocol.TMessage message = iprot_.ReadMessageBegin();
              if (message.Type == Thrift.Protocol.TMessageType.Exception)
              {
                Thrift.TApplicationException appException = Thrift.TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw appException;
              }
              requestOpenEpisode_result result = new requestOpenEpisode_result();
              result.Read(iprot_);
              iprot_.ReadMessageEnd();
              if (result.__isset.success)
              {
                return result.Success;
              }
              if (result.__isset.rhe)
              {
                throw result.Rhe;
              }
              throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "requestOpenEpisode failed: unknown result");
            }

            /// <summary>
            /// Starts a request for an episode key for the user id and a short episodeNo. The work
            /// is handed to send_loadEpisodeKey.
            /// </summary>
            public System.IAsyncResult Begin_loadEpisodeKey(System.AsyncCallback callback, object state, HeaderP headerP, int id, short episodeNo)
            {
              return send_loadEpisodeKey(callback, state, headerP, id, episodeNo);
            }

            /// <summary>
            /// Completes the flush and then reads an EpisodeKeyP reply through recv_loadEpisodeKey.
            /// This is the only operation here that returns a single struct rather than a status
            /// code or a list.
            /// </summary>
            public EpisodeKeyP End_loadEpisodeKey(System.IAsyncResult asyncResult)
            {
              oprot_.Transport.EndFlush(asyncResult);
              return recv_loadEpisodeKey();
            }
        }
    }
}
