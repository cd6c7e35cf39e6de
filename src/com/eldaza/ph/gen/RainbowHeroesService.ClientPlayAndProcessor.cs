/*
 * Carries calls of one remote service in both directions over Thrift protocols. On the client
 * side, each operation has a blocking method that calls Begin_ and then End_. Begin_ goes through
 * send_, which writes a Call message and its argument struct to oprot_ and starts an asynchronous
 * flush. End_ waits for that flush, then recv_ reads the reply from iprot_ and turns it into a
 * return value, a thrown RHException or a thrown TApplicationException. On the server side,
 * Processor maps method names to handlers; each handler reads the arguments, calls the Iface
 * implementation and writes a Reply that carries the caller's sequence id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace com.eldaza.ph.gen
{
  public partial class RainbowHeroesService {
    public partial class Client : IDisposable, Iface {
      /// <summary>
      /// Blocking form: it passes a null callback and state, so no completion callback runs, and
      /// End_loadEpisodeKey then waits for the send and reads the reply on the calling thread. Any
      /// exception from recv_loadEpisodeKey reaches the caller unchanged.
      /// </summary>
      public EpisodeKeyP loadEpisodeKey(HeaderP headerP, int id, short episodeNo)
      {
        IAsyncResult asyncResult = Begin_loadEpisodeKey(null, null, headerP, id, episodeNo);
        return End_loadEpisodeKey(asyncResult);
      }

      public IAsyncResult send_loadEpisodeKey(AsyncCallback callback, object state, HeaderP headerP, int id, short episodeNo)
      {
        // The header carries the method name, the Call type and the current seqid_. The name
        // string must equal a key in the server's processMap_; otherwise the server answers with
        // an UnknownMethod exception instead of a result.
        oprot_.WriteMessageBegin(new TMessage("loadEpisodeKey", TMessageType.Call, seqid_));
        var args83 = new loadEpisodeKey_args();
        args83.HeaderP = headerP;
        args83.Id = id;
        args83.EpisodeNo = episodeNo;
        // The order is header, then argument struct, then message end, because the peer reads them
        // in that same sequence before it looks up and runs the handler.
        args83.Write(oprot_);
        oprot_.WriteMessageEnd();
        // This only starts sending the buffered request. The returned handle must be passed to the
        // matching End_ method, whose EndFlush completes the send before any reply is read.
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Reads exactly one reply message from iprot_ and checks the outcomes in a fixed order:
      /// first an Exception-type message, then a set success field, then a set rhe field. A reply
      /// with neither field set ends as MissingResult.
      /// </summary>
      public EpisodeKeyP recv_loadEpisodeKey()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        // An Exception-type message has a TApplicationException body in place of the result
        // struct, so the result struct is not read on this path.
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          // The message end is consumed before throwing, so the input stream is left at the start
          // of the next message.
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result84 = new loadEpisodeKey_result();
        result84.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The __isset flags, not null checks, choose the branch, so any success value the reply
        // marked as set is returned as is.
        if (result84.__isset.success) {
          return result84.Success;
        } else if (result84.__isset.rhe) {
          // The RHException the server caught travels inside the result struct and is rethrown
          // here as an ordinary exception in the client.
          throw result84.Rhe;
        }
        // Reached when the reply struct carries neither a success value nor an RHException; the
        // message names the operation so the failure can be traced.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadEpisodeKey failed: unknown result");
      }

      /// <summary>
      /// Asynchronous entry point. The callback and state go straight to the transport flush, so
      /// the callback fires once the request has been sent, not when the reply arrives.
      /// </summary>
      public IAsyncResult Begin_updateGameModeState(AsyncCallback callback, object state, HeaderP headerP, int id, GameModeStateP gameModeStateP)
      {
        return send_updateGameModeState(callback, state, headerP, id, gameModeStateP);
      }

      /// <summary>
      /// Must receive the handle returned by Begin_updateGameModeState. EndFlush finishes the send
      /// first, and only then is the reply read, so this call waits until the server's answer has
      /// been read.
      /// </summary>
      public GameResultP End_updateGameModeState(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_updateGameModeState();
      }

      public GameResultP updateGameModeState(HeaderP headerP, int id, GameModeStateP gameModeStateP)
      {
        IAsyncResult asyncResult = Begin_updateGameModeState(null, null, headerP, id, gameModeStateP);
        return End_updateGameModeState(asyncResult);
      }

      public IAsyncResult send_updateGameModeState(AsyncCallback callback, object state, HeaderP headerP, int id, GameModeStateP gameModeStateP)
      {
        // Every send_ method in this client writes the same seqid_ field into its header, and
        // nothing in these send_ methods changes it.
        oprot_.WriteMessageBegin(new TMessage("updateGameModeState", TMessageType.Call, seqid_));
        var args81 = new updateGameModeState_args();
        args81.HeaderP = headerP;
        args81.Id = id;
        args81.GameModeStateP = gameModeStateP;
        args81.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Same reply handling as the other recv_ methods. A GameResultP is returned only when the
      /// server set its success field, and an RHException from the server is rethrown.
      /// </summary>
      public GameResultP recv_updateGameModeState()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result82 = new updateGameModeState_result();
        result82.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result82.__isset.success) {
          return result82.Success;
        } else if (result82.__isset.rhe) {
          throw result82.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "updateGameModeState failed: unknown result");
      }

      /// <summary>
      /// The host and json strings pass through unchanged into logPlayHistory_args; this method
      /// does no checking or encoding of its own.
      /// </summary>
      public IAsyncResult Begin_logPlayHistory(AsyncCallback callback, object state, HeaderP headerP, int id, string host, string json)
      {
        return send_logPlayHistory(callback, state, headerP, id, host, json);
      }

      /// <summary>
      /// Returns the sbyte the server placed in the success field; it throws instead when the reply
      /// holds an exception or no result.
      /// </summary>
      public sbyte End_logPlayHistory(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_logPlayHistory();
      }

      public sbyte logPlayHistory(HeaderP headerP, int id, string host, string json)
      {
        IAsyncResult asyncResult = Begin_logPlayHistory(null, null, headerP, id, host, json);
        return End_logPlayHistory(asyncResult);
      }

      public IAsyncResult send_logPlayHistory(AsyncCallback callback, object state, HeaderP headerP, int id, string host, string json)
      {
        // The header name must match the processMap_ key "logPlayHistory" on the server for the
        // call to be dispatched.
        oprot_.WriteMessageBegin(new TMessage("logPlayHistory", TMessageType.Call, seqid_));
        var args80 = new logPlayHistory_args();
        args80.HeaderP = headerP;
        args80.Id = id;
        args80.Host = host;
        args80.Json = json;
        args80.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      public sbyte recv_logPlayHistory()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result81 = new logPlayHistory_result();
        result81.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Example: a reply whose success field is set to 0 returns 0. The __isset flag, not the
        // value, decides, so a zero result never falls through to MissingResult.
        if (result81.__isset.success) {
          return result81.Success;
        } else if (result81.__isset.rhe) {
          throw result81.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "logPlayHistory failed: unknown result");
      }

      /// <summary>
      /// Same request shape as logActiveUserCountry without the country string: header, id and
      /// osVersion.
      /// </summary>
      public IAsyncResult Begin_logActiveUser(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion)
      {
        return send_logActiveUser(callback, state, headerP, id, osVersion);
      }

      public sbyte End_logActiveUser(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_logActiveUser();
      }

      /// <summary>
      /// Blocks the caller for the full round trip: writing the request, flushing it and reading
      /// the sbyte reply.
      /// </summary>
      public sbyte logActiveUser(HeaderP headerP, int id, string osVersion)
      {
        IAsyncResult asyncResult = Begin_logActiveUser(null, null, headerP, id, osVersion);
        return End_logActiveUser(asyncResult);
      }

      public IAsyncResult send_logActiveUser(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion)
      {
        oprot_.WriteMessageBegin(new TMessage("logActiveUser", TMessageType.Call, seqid_));
        var args79 = new logActiveUser_args();
        args79.HeaderP = headerP;
        args79.Id = id;
        args79.OsVersion = osVersion;
        args79.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// An Exception-type message, an RHException or a missing result each surface as a throw, so
      /// a returned sbyte always came from the server's success field.
      /// </summary>
      public sbyte recv_logActiveUser()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result80 = new logActiveUser_result();
        result80.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result80.__isset.success) {
          return result80.Success;
        } else if (result80.__isset.rhe) {
          throw result80.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "logActiveUser failed: unknown result");
      }

      /// <summary>
      /// Differs from logActiveUser only by the extra country string, which is written into the
      /// argument struct after osVersion.
      /// </summary>
      public IAsyncResult Begin_logActiveUserCountry(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion, string country)
      {
        return send_logActiveUserCountry(callback, state, headerP, id, osVersion, country);
      }

      public sbyte End_logActiveUserCountry(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_logActiveUserCountry();
      }

      public sbyte logActiveUserCountry(HeaderP headerP, int id, string osVersion, string country)
      {
        IAsyncResult asyncResult = Begin_logActiveUserCountry(null, null, headerP, id, osVersion, country);
        return End_logActiveUserCountry(asyncResult);
      }

      public IAsyncResult send_logActiveUserCountry(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion, string country)
      {
        // The call name written here is what the server uses to find logActiveUserCountry_Process,
        // so a change to it must be matched on the server side.
        oprot_.WriteMessageBegin(new TMessage("logActiveUserCountry", TMessageType.Call, seqid_));
        var args78 = new logActiveUserCountry_args();
        args78.HeaderP = headerP;
        args78.Id = id;
        args78.OsVersion = osVersion;
        args78.Country = country;
        args78.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      public sbyte recv_logActiveUserCountry()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result79 = new logActiveUserCountry_result();
        result79.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result79.__isset.success) {
          return result79.Success;
        } else if (result79.__isset.rhe) {
          throw result79.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "logActiveUserCountry failed: unknown result");
      }

      /// <summary>
      /// Sends only the header and id; the RainbowStateP returned comes entirely from the server's
      /// reply.
      /// </summary>
      public IAsyncResult Begin_updateRainbowState(AsyncCallback callback, object state, HeaderP headerP, int id)
      {
        return send_updateRainbowState(callback, state, headerP, id);
      }

      public RainbowStateP End_updateRainbowState(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_updateRainbowState();
      }

      public RainbowStateP updateRainbowState(HeaderP headerP, int id)
      {
        IAsyncResult asyncResult = Begin_updateRainbowState(null, null, headerP, id);
        return End_updateRainbowState(asyncResult);
      }

      public IAsyncResult send_updateRainbowState(AsyncCallback callback, object state, HeaderP headerP, int id)
      {
        // With only two argument fields, the request is the header, the id and the message end,
        // followed by an asynchronous flush.
        oprot_.WriteMessageBegin(new TMessage("updateRainbowState", TMessageType.Call, seqid_));
        var args77 = new updateRainbowState_args();
        args77.HeaderP = headerP;
        args77.Id = id;
        args77.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      public RainbowStateP recv_updateRainbowState()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result78 = new updateRainbowState_result();
        result78.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result78.__isset.success) {
          return result78.Success;
        } else if (result78.__isset.rhe) {
          throw result78.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "updateRainbowState failed: unknown result");
      }

      /// <summary>
      /// The only client call here with no int id argument; the request is keyed by the requestId
      /// string together with the header.
      /// </summary>
      public IAsyncResult Begin_checkOrderHistoryByRequestId(AsyncCallback callback, object state, HeaderP headerP, string requestId)
      {
        return send_checkOrderHistoryByRequestId(callback, state, headerP, requestId);
      }

      public sbyte End_checkOrderHistoryByRequestId(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_checkOrderHistoryByRequestId();
      }

      public sbyte checkOrderHistoryByRequestId(HeaderP headerP, string requestId)
      {
        IAsyncResult asyncResult = Begin_checkOrderHistoryByRequestId(null, null, headerP, requestId);
        return End_checkOrderHistoryByRequestId(asyncResult);
      }

      /// <summary>
      /// requestId is copied into the argument struct as given; an empty or null string is sent as
      /// whatever the struct's Write produces for it.
      /// </summary>
      public IAsyncResult send_checkOrderHistoryByRequestId(AsyncCallback callback, object state, HeaderP headerP, string requestId)
      {
        oprot_.WriteMessageBegin(new TMessage("checkOrderHistoryByRequestId", TMessageType.Call, seqid_));
        var args76 = new checkOrderHistoryByRequestId_args();
        args76.HeaderP = headerP;
        args76.RequestId = requestId;
        args76.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// As in the other recv_ methods, the result struct must be read completely and the message
      /// ended before the outcome is inspected.
      /// </summary>
      public sbyte recv_checkOrderHistoryByRequestId()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result77 = new checkOrderHistoryByRequestId_result();
        result77.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result77.__isset.success) {
          return result77.Success;
        } else if (result77.__isset.rhe) {
          throw result77.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "checkOrderHistoryByRequestId failed: unknown result");
      }

      /// <summary>
      /// Both sends and receives a SyncDataP. The object passed in and the object returned are
      /// separate values, and the returned one comes from the reply.
      /// </summary>
      public IAsyncResult Begin_synchronizeUserData(AsyncCallback callback, object state, HeaderP headerP, int id, SyncDataP syncDataP, short requestStageNo)
      {
        return send_synchronizeUserData(callback, state, headerP, id, syncDataP, requestStageNo);
      }

      public SyncDataP End_synchronizeUserData(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_synchronizeUserData();
      }

      /// <summary>
      /// The caller receives the SyncDataP read from the reply, not the syncDataP it passed in.
      /// </summary>
      public SyncDataP synchronizeUserData(HeaderP headerP, int id, SyncDataP syncDataP, short requestStageNo)
      {
        IAsyncResult asyncResult = Begin_synchronizeUserData(null, null, headerP, id, syncDataP, requestStageNo);
        return End_synchronizeUserData(asyncResult);
      }

      /// <summary>
      /// requestStageNo is a short and is written after syncDataP in the argument struct.
      /// </summary>
      public IAsyncResult send_synchronizeUserData(AsyncCallback callback, object state, HeaderP headerP, int id, SyncDataP syncDataP, short requestStageNo)
      {
        oprot_.WriteMessageBegin(new TMessage("synchronizeUserData", TMessageType.Call, seqid_));
        var args75 = new synchronizeUserData_args();
        args75.HeaderP = headerP;
        args75.Id = id;
        args75.SyncDataP = syncDataP;
        args75.RequestStageNo = requestStageNo;
        args75.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      public SyncDataP recv_synchronizeUserData()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result76 = new synchronizeUserData_result();
        result76.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result76.__isset.success) {
          return result76.Success;
        } else if (result76.__isset.rhe) {
          throw result76.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "synchronizeUserData failed: unknown result");
      }

      /// <summary>
      /// The star value is a short; it goes to the server with the id and header and is not checked
      /// here.
      /// </summary>
      public IAsyncResult Begin_requestMaxLevelReward(AsyncCallback callback, object state, HeaderP headerP, int id, short star)
      {
        return send_requestMaxLevelReward(callback, state, headerP, id, star);
      }

      /// <summary>
      /// Returns the list object held in the result struct's Success field, after EndFlush has
      /// completed the send.
      /// </summary>
      public List<int> End_requestMaxLevelReward(IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_requestMaxLevelReward();
      }

      public List<int> requestMaxLevelReward(HeaderP headerP, int id, short star)
      {
        IAsyncResult asyncResult = Begin_requestMaxLevelReward(null, null, headerP, id, star);
        return End_requestMaxLevelReward(asyncResult);
      }

      public IAsyncResult send_requestMaxLevelReward(AsyncCallback callback, object state, HeaderP headerP, int id, short star)
      {
        oprot_.WriteMessageBegin(new TMessage("requestMaxLevelReward", TMessageType.Call, seqid_));
        var args74 = new requestMaxLevelReward_args();
        args74.HeaderP = headerP;
        args74.Id = id;
        args74.Star = star;
        args74.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// The list comes back exactly as the result struct read it; no copy or check is made before
      /// it is returned.
      /// </summary>
      public List<int> recv_requestMaxLevelReward()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        var result75 = new requestMaxLevelReward_result();
        result75.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result75.__isset.success) {
          return result75.Success;
        } else if (result75.__isset.rhe) {
          throw result75.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "requestMaxLevelReward failed: unknown result");
      }
    }
    public partial class Processor : TProcessor {
      /// <summary>
      /// The service implementation that every handler forwards to; it is set once, in the
      /// constructor.
      /// </summary>
      private Iface iface_;
      /// <summary>
      /// Name-to-handler table used by Process. Keys must equal the method names that clients write
      /// into message headers, and assigning the same key again replaces the earlier handler.
      /// </summary>
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>
      /// Registers one handler per service method, from endRequest through requestMaxLevelReward.
      /// Any incoming name not registered here gets an UnknownMethod reply from Process.
      /// </summary>
      public Processor(Iface iface)
      {
        iface_ = iface;
        processMap_["endRequest"] = endRequest_Process;
        processMap_["loadServerDateTime"] = loadServerDateTime_Process;
        processMap_["loadSession"] = loadSession_Process;
        processMap_["saveNewUser"] = saveNewUser_Process;
        processMap_["isFacebookIdLinked"] = isFacebookIdLinked_Process;
        processMap_["saveFacebookConnectInfo"] = saveFacebookConnectInfo_Process;
        processMap_["saveDeviceToken"] = saveDeviceToken_Process;
        processMap_["loadUser"] = loadUser_Process;
        processMap_["updateUserSettings"] = updateUserSettings_Process;
        processMap_["loadAssetState"] = loadAssetState_Process;
        processMap_["loadFriends"] = loadFriends_Process;
        processMap_["loadOwnedItems"] = loadOwnedItems_Process;
        processMap_["loadStageHistory"] = loadStageHistory_Process;
        processMap_["loadStageScoreHistory"] = loadStageScoreHistory_Process;
        processMap_["loadSocialRequestHistory"] = loadSocialRequestHistory_Process;
        processMap_["updateSocialRequestHistory"] = updateSocialRequestHistory_Process;
        processMap_["requestSocialRequestReward"] = requestSocialRequestReward_Process;
        processMap_["loadGiftHistory"] = loadGiftHistory_Process;
        processMap_["updateGiftHistory"] = updateGiftHistory_Process;
        processMap_["buyCrystal"] = buyCrystal_Process;
        processMap_["buyCrystalMobile"] = buyCrystalMobile_Process;
        processMap_["buyItem"] = buyItem_Process;
        processMap_["buyItemQuantity"] = buyItemQuantity_Process;
        processMap_["requestFreeCrystalReward"] = requestFreeCrystalReward_Process;
        processMap_["updateReviewState"] = updateReviewState_Process;
        processMap_["updateLikeState"] = updateLikeState_Process;
        processMap_["requestDailyBonusReward"] = requestDailyBonusReward_Process;
        processMap_["inviteFriends"] = inviteFriends_Process;
        processMap_["loadInvitedFriends"] = loadInvitedFriends_Process;
        processMap_["requestOpenEpisode"] = requestOpenEpisode_Process;
        processMap_["loadEpisodeKey"] = loadEpisodeKey_Process;
        processMap_["updateGameModeState"] = updateGameModeState_Process;
        processMap_["logPlayHistory"] = logPlayHistory_Process;
        processMap_["logActiveUser"] = logActiveUser_Process;
        processMap_["logActiveUserCountry"] = logActiveUserCountry_Process;
        processMap_["updateRainbowState"] = updateRainbowState_Process;
        processMap_["checkOrderHistoryByRequestId"] = checkOrderHistoryByRequestId_Process;
        processMap_["synchronizeUserData"] = synchronizeUserData_Process;
        processMap_["requestMaxLevelReward"] = requestMaxLevelReward_Process;
      }

      /// <summary>
      /// Handles one incoming message per call. Returns true when the message was dispatched or
      /// answered with an error, and false when an IOException occurred. Any other exception,
      /// including a non-RHException thrown by an Iface method, leaves this method without a reply
      /// being written.
      /// </summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // TryGetValue leaves fn null when the name is absent, and the null check below relies on
          // that.
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null) {
            // The arguments of an unknown method must still be consumed, so the whole argument
            // struct is skipped to keep the input stream aligned for the next message.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
            // Example: an incoming message named foo with sequence id 7 gets back an Exception
            // message named foo with sequence id 7, whose text reads Invalid method name: 'foo'.
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            // The error reply is flushed at once, and true is returned, the same value as for a
            // dispatched call.
            oprot.Transport.Flush();
            return true;
          }
          // The handler reads the rest of the message and writes its own reply, so nothing further
          // happens here.
          fn(msg.SeqID, iprot, oprot);
        } catch (IOException) {
          return false;
        }
        return true;
      }

      /// <summary>
      /// Common handler shape: read the args, end the input message, call the implementation, then
      /// write a Reply with the caller's seqid and flush. Input is fully consumed before any output
      /// is written.
      /// </summary>
      public void endRequest_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new endRequest_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new endRequest_result();
        try {
          // Only the header is forwarded; the Iface implementation's return value becomes the
          // success field of the result.
          result.Success = iface_.endRequest(args.HeaderP);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        // The Reply type and the incoming seqid let the client pair this answer with its call.
        oprot.WriteMessageBegin(new TMessage("endRequest", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void loadServerDateTime_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new loadServerDateTime_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new loadServerDateTime_result();
        try {
          // Forwards only AppVersion; this call carries no HeaderP.
          result.Success = iface_.loadServerDateTime(args.AppVersion);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        oprot.WriteMessageBegin(new TMessage("loadServerDateTime", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void loadSession_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new loadSession_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new loadSession_result();
        try {
          // Forwards Type, Source and Environment. Like loadServerDateTime and saveNewUser, it
          // takes no HeaderP.
          result.Success = iface_.loadSession(args.Type, args.Source, args.Environment);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        oprot.WriteMessageBegin(new TMessage("loadSession", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void saveNewUser_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new saveNewUser_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new saveNewUser_result();
        try {
          // The new user is described by Type, PlatformType and SocialPlatformId; there is no
          // header or id yet.
          result.Success = iface_.saveNewUser(args.Type, args.PlatformType, args.SocialPlatformId);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        oprot.WriteMessageBegin(new TMessage("saveNewUser", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void isFacebookIdLinked_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new isFacebookIdLinked_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new isFacebookIdLinked_result();
        try {
          // Forwards the header, the id and the social platform id, and returns whatever the
          // implementation reports in the result's success field.
          result.Success = iface_.isFacebookIdLinked(args.HeaderP, args.Id, args.SocialPlatformId);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        oprot.WriteMessageBegin(new TMessage("isFacebookIdLinked", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void saveFacebookConnectInfo_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new saveFacebookConnectInfo_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new saveFacebookConnectInfo_result();
        try {
          // Takes the same three arguments as isFacebookIdLinked, read from its own args struct.
          result.Success = iface_.saveFacebookConnectInfo(args.HeaderP, args.Id, args.SocialPlatformId);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        oprot.WriteMessageBegin(new TMessage("saveFacebookConnectInfo", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void saveDeviceToken_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new saveDeviceToken_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new saveDeviceToken_result();
        try {
          // The device token string is handed to the implementation together with the header and
          // id, without any checks here.
          result.Success = iface_.saveDeviceToken(args.HeaderP, args.Id, args.DeviceToken);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        oprot.WriteMessageBegin(new TMessage("saveDeviceToken", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void loadUser_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        var args = new loadUser_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        var result = new loadUser_result();
        try {
          // Forwards four values, including the client's IpAddress and OsVersion as read from the
          // args struct.
          result.Success = iface_.loadUser(args.HeaderP, args.Id, args.IpAddress, args.OsVersion);
        } catch (RHException rhe) {
          result.Rhe = rhe;
        }
        oprot.WriteMessageBegin(new TMessage("loadUser", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // As in each handler, the flush sends the reply right away, before control returns to
        // Process.
        oprot.Transport.Flush();
      }
    }
  }
}
