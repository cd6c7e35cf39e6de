/*
 * Sends remote calls for RainbowHeroesService over Thrift and turns each reply into a return value
 * or an exception. Every operation takes the same path. A send_ method writes a Call message with
 * the operation name and an args struct to the output protocol, then starts an asynchronous flush.
 * End_ finishes that flush and passes control to recv_, which reads the reply from the input
 * protocol, and the plain method runs Begin_ and End_ back to back. All calls share the two
 * protocol fields and seqid_, and replies are read in the order they arrive, so a client should
 * have only one call in flight at a time.
 */
using Thrift;
using Thrift.Protocol;

namespace com.eldaza.ph.gen {
  public partial class RainbowHeroesService {
    public partial class Client : System.IDisposable, Iface {
      /// <summary>
      /// Protocol that requests are written to. With the one-argument constructor it is the same
      /// object as iprot_.
      /// </summary>
      protected TProtocol iprot_;
      /// <summary>
      /// Protocol that replies are read from.
      /// </summary>
      protected TProtocol oprot_;
      /// <summary>
      /// Sequence id written into every outgoing message header. No method in this class changes
      /// it, and no recv_ method compares it with the reply's id, so a reply is matched to its call
      /// only by the order in which calls are made.
      /// </summary>
      protected int seqid_;
      /// <summary>
      /// Set once Dispose(bool) has run, so a later Dispose call leaves the protocols untouched.
      /// </summary>
      private bool _IsDisposed;

      /// <summary>
      /// Uses one protocol for both directions, so requests and replies pass through the same
      /// object and its transport.
      /// </summary>
      public Client(TProtocol prot) : this(prot, prot) {}

      /// <summary>
      /// Keeps separate read and write protocols. Neither is checked for null here, so a null
      /// protocol fails only when a call first uses it.
      /// </summary>
      public Client(TProtocol iprot, TProtocol oprot) {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      /// <summary>
      /// These properties return the stored protocols unchanged, and callers can reach the
      /// transport through their Transport property.
      /// </summary>
      public TProtocol InputProtocol {
        get { return iprot_; }
      }

      public TProtocol OutputProtocol {
        get { return oprot_; }
      }

      /// <summary>
      /// Public entry point for releasing the client. It disposes both protocols, so a protocol
      /// handed to the constructor is disposed along with the client, even if other code still
      /// holds it.
      /// </summary>
      public void Dispose() {
        Dispose(true);
      }

      /// <summary>
      /// The disposing flag decides only whether the protocols are released. The disposed flag is
      /// set either way, so a call with false also stops any later call from releasing them.
      /// </summary>
      protected virtual void Dispose(bool disposing) {
        if (!_IsDisposed) {
          if (disposing) {
            // The null checks let a client built with a null protocol be disposed without a
            // NullReferenceException.
            if (iprot_ != null) {
              ((System.IDisposable)iprot_).Dispose();
            }

            if (oprot_ != null) {
              ((System.IDisposable)oprot_).Dispose();
            }
          }
        }
        _IsDisposed = true;
      }


      /// <summary>
      /// Starts the call without waiting. The whole request is written before the flush begins, the
      /// callback, if one is given, runs when the flush completes, and state comes back through the
      /// returned IAsyncResult.
      /// </summary>
      public System.IAsyncResult Begin_endRequest(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP)
      {
        return send_endRequest(callback, state, headerP);
      }

      /// <summary>
      /// Expects the IAsyncResult from Begin_endRequest on this client. It waits for the flush to
      /// end before reading, so the reply is never read before its request has been sent.
      /// </summary>
      public sbyte End_endRequest(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_endRequest();
      }

      /// <summary>
      /// Blocking form. It passes no callback or state and waits inside End_endRequest, so the
      /// calling thread is held until the whole reply has been read.
      /// </summary>
      public sbyte endRequest(com.eldaza.ph.gen.HeaderP headerP)
      {
        System.IAsyncResult asyncResult = Begin_endRequest(null, null , headerP);
        return End_endRequest(asyncResult);
      }

      /// <summary>
      /// Writes the Call envelope, the args struct and the message end, in that order, and the
      /// server reads them as one message. Only the flush runs asynchronously, after every byte has
      /// been written.
      /// </summary>
      public System.IAsyncResult send_endRequest(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP)
      {
        // The envelope name is what the server dispatches on, so it must match the server's
        // operation name exactly, including case.
        oprot_.WriteMessageBegin(new TMessage("endRequest", TMessageType.Call, seqid_));
        endRequest_args args = new endRequest_args();
        args.HeaderP = headerP;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Reads exactly one message from the input protocol and maps it to a result. It does not
      /// check the message name or sequence id, so a reply left unread by an earlier call would be
      /// taken as this one.
      /// </summary>
      public sbyte recv_endRequest()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        // An Exception-typed message holds a TApplicationException instead of a result struct. It
        // is decoded and thrown only after ReadMessageEnd, which leaves the input protocol at a
        // message boundary for the next call.
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        endRequest_result result = new endRequest_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The isset flag decides success, not the value. An sbyte of 0 is a valid result, and
        // because this check comes before rhe, a reply with success set always returns.
        if (result.__isset.success) {
          return result.Success;
        }
        // rhe is the error the service declares for this operation. It is thrown as its own type
        // rather than wrapped, so callers catch it separately from TApplicationException.
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        // Reached when the result struct carries neither field, such as an empty reply body. The
        // caller then gets MissingResult with the text "endRequest failed: unknown result".
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "endRequest failed: unknown result");
      }

      /// <summary>
      /// Sends only the appVersion string. It is one of the calls here that carries no HeaderP.
      /// </summary>
      public System.IAsyncResult Begin_loadServerDateTime(System.AsyncCallback callback, object state , string appVersion)
      {
        return send_loadServerDateTime(callback, state, appVersion);
      }

      /// <summary>
      /// The returned int is the result struct's Success field, with no conversion on this side.
      /// </summary>
      public int End_loadServerDateTime(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadServerDateTime();
      }

      /// <summary>
      /// Synchronous wrapper. The callback and state slots are null because nothing waits on the
      /// flush except End_loadServerDateTime itself.
      /// </summary>
      public int loadServerDateTime(string appVersion)
      {
        System.IAsyncResult asyncResult = Begin_loadServerDateTime(null, null , appVersion);
        return End_loadServerDateTime(asyncResult);
      }

      /// <summary>
      /// appVersion goes into the args struct unchanged, and args.Write serializes it into the Call
      /// message before the flush starts.
      /// </summary>
      public System.IAsyncResult send_loadServerDateTime(System.AsyncCallback callback, object state , string appVersion)
      {
        oprot_.WriteMessageBegin(new TMessage("loadServerDateTime", TMessageType.Call, seqid_));
        loadServerDateTime_args args = new loadServerDateTime_args();
        args.AppVersion = appVersion;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Checks in a fixed order: exception message first, then success, then rhe, and otherwise
      /// MissingResult naming loadServerDateTime.
      /// </summary>
      public int recv_loadServerDateTime()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadServerDateTime_result result = new loadServerDateTime_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // An int of 0 counts as a result only when its isset flag was set while reading the reply.
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadServerDateTime failed: unknown result");
      }

      /// <summary>
      /// Takes two enum values and a source string but no HeaderP. Its own return type is HeaderP,
      /// which most other calls here take as their first argument.
      /// </summary>
      public System.IAsyncResult Begin_loadSession(System.AsyncCallback callback, object state , com.eldaza.ph.gen.UserIdType type, string source, com.eldaza.ph.gen.EnvironmentType environment)
      {
        return send_loadSession(callback, state, type, source, environment);
      }

      /// <summary>
      /// Returns the HeaderP read from the reply once the flush of the request has completed.
      /// </summary>
      public com.eldaza.ph.gen.HeaderP End_loadSession(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadSession();
      }

      /// <summary>
      /// Blocks until the reply arrives. The HeaderP it returns has the type that endRequest,
      /// loadUser and the other header-taking calls expect.
      /// </summary>
      public com.eldaza.ph.gen.HeaderP loadSession(com.eldaza.ph.gen.UserIdType type, string source, com.eldaza.ph.gen.EnvironmentType environment)
      {
        System.IAsyncResult asyncResult = Begin_loadSession(null, null , type, source, environment);
        return End_loadSession(asyncResult);
      }

      /// <summary>
      /// Both enum arguments and source are stored in loadSession_args, which writes all three as
      /// fields of one struct.
      /// </summary>
      public System.IAsyncResult send_loadSession(System.AsyncCallback callback, object state , com.eldaza.ph.gen.UserIdType type, string source, com.eldaza.ph.gen.EnvironmentType environment)
      {
        oprot_.WriteMessageBegin(new TMessage("loadSession", TMessageType.Call, seqid_));
        loadSession_args args = new loadSession_args();
        args.Type = type;
        args.Source = source;
        args.Environment = environment;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// The result is a reference, but success is still judged by the isset flag rather than by a
      /// null check.
      /// </summary>
      public com.eldaza.ph.gen.HeaderP recv_loadSession()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadSession_result result = new loadSession_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        // A server-side failure of this call arrives as rhe and is thrown to the caller, so no
        // HeaderP is returned in that case.
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadSession failed: unknown result");
      }

      /// <summary>
      /// Sends the user id type, the platform type and a social platform id, with no HeaderP.
      /// </summary>
      public System.IAsyncResult Begin_saveNewUser(System.AsyncCallback callback, object state , com.eldaza.ph.gen.UserIdType type, com.eldaza.ph.gen.PlatformType platformType, string socialPlatformId)
      {
        return send_saveNewUser(callback, state, type, platformType, socialPlatformId);
      }

      /// <summary>
      /// Yields the NewUserP from the reply, or throws whatever error the reply holds.
      /// </summary>
      public com.eldaza.ph.gen.NewUserP End_saveNewUser(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_saveNewUser();
      }

      public com.eldaza.ph.gen.NewUserP saveNewUser(com.eldaza.ph.gen.UserIdType type, com.eldaza.ph.gen.PlatformType platformType, string socialPlatformId)
      {
        System.IAsyncResult asyncResult = Begin_saveNewUser(null, null , type, platformType, socialPlatformId);
        return End_saveNewUser(asyncResult);
      }

      /// <summary>
      /// The three values are copied into saveNewUser_args in the same order as the parameters, and
      /// written as one struct.
      /// </summary>
      public System.IAsyncResult send_saveNewUser(System.AsyncCallback callback, object state , com.eldaza.ph.gen.UserIdType type, com.eldaza.ph.gen.PlatformType platformType, string socialPlatformId)
      {
        oprot_.WriteMessageBegin(new TMessage("saveNewUser", TMessageType.Call, seqid_));
        saveNewUser_args args = new saveNewUser_args();
        args.Type = type;
        args.PlatformType = platformType;
        args.SocialPlatformId = socialPlatformId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Same reply handling as the other recv_ methods. The difference is the result type,
      /// saveNewUser_result, whose Success holds a NewUserP.
      /// </summary>
      public com.eldaza.ph.gen.NewUserP recv_saveNewUser()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        saveNewUser_result result = new saveNewUser_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "saveNewUser failed: unknown result");
      }

      /// <summary>
      /// Sends a HeaderP, an int id and a social platform id. No range or null check is made on
      /// this side.
      /// </summary>
      public System.IAsyncResult Begin_isFacebookIdLinked(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string socialPlatformId)
      {
        return send_isFacebookIdLinked(callback, state, headerP, id, socialPlatformId);
      }

      /// <summary>
      /// The returned sbyte is passed through as the server set it, and this client gives its
      /// values no meaning.
      /// </summary>
      public sbyte End_isFacebookIdLinked(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_isFacebookIdLinked();
      }

      /// <summary>
      /// Blocking form with the same three arguments as Begin_isFacebookIdLinked.
      /// </summary>
      public sbyte isFacebookIdLinked(com.eldaza.ph.gen.HeaderP headerP, int id, string socialPlatformId)
      {
        System.IAsyncResult asyncResult = Begin_isFacebookIdLinked(null, null , headerP, id, socialPlatformId);
        return End_isFacebookIdLinked(asyncResult);
      }

      /// <summary>
      /// The args struct field names mirror the parameters, so adding a parameter means changing
      /// this method, Begin_ and the plain method together.
      /// </summary>
      public System.IAsyncResult send_isFacebookIdLinked(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string socialPlatformId)
      {
        oprot_.WriteMessageBegin(new TMessage("isFacebookIdLinked", TMessageType.Call, seqid_));
        isFacebookIdLinked_args args = new isFacebookIdLinked_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.SocialPlatformId = socialPlatformId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Same reply path. A reply with no success and no rhe ends in MissingResult naming
      /// isFacebookIdLinked.
      /// </summary>
      public sbyte recv_isFacebookIdLinked()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        isFacebookIdLinked_result result = new isFacebookIdLinked_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "isFacebookIdLinked failed: unknown result");
      }

      /// <summary>
      /// Takes the same three arguments as isFacebookIdLinked. Only the message name and the args
      /// type tell the two calls apart on the wire.
      /// </summary>
      public System.IAsyncResult Begin_saveFacebookConnectInfo(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string socialPlatformId)
      {
        return send_saveFacebookConnectInfo(callback, state, headerP, id, socialPlatformId);
      }

      /// <summary>
      /// The flush must finish before recv_ starts reading, because the reply can only come after
      /// the request has been sent.
      /// </summary>
      public sbyte End_saveFacebookConnectInfo(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_saveFacebookConnectInfo();
      }

      public sbyte saveFacebookConnectInfo(com.eldaza.ph.gen.HeaderP headerP, int id, string socialPlatformId)
      {
        System.IAsyncResult asyncResult = Begin_saveFacebookConnectInfo(null, null , headerP, id, socialPlatformId);
        return End_saveFacebookConnectInfo(asyncResult);
      }

      /// <summary>
      /// Writes saveFacebookConnectInfo_args. Mixing up the args and message name of the two
      /// look-alike calls here would still send a well-formed message.
      /// </summary>
      public System.IAsyncResult send_saveFacebookConnectInfo(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string socialPlatformId)
      {
        oprot_.WriteMessageBegin(new TMessage("saveFacebookConnectInfo", TMessageType.Call, seqid_));
        saveFacebookConnectInfo_args args = new saveFacebookConnectInfo_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.SocialPlatformId = socialPlatformId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Returns the sbyte from the reply when its isset flag is set. Otherwise it throws rhe, or
      /// MissingResult if neither field was read.
      /// </summary>
      public sbyte recv_saveFacebookConnectInfo()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        saveFacebookConnectInfo_result result = new saveFacebookConnectInfo_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "saveFacebookConnectInfo failed: unknown result");
      }

      /// <summary>
      /// Sends a HeaderP, an int id and a device token string.
      /// </summary>
      public System.IAsyncResult Begin_saveDeviceToken(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string deviceToken)
      {
        return send_saveDeviceToken(callback, state, headerP, id, deviceToken);
      }

      /// <summary>
      /// Ends the flush started by Begin_saveDeviceToken, then blocks reading the reply.
      /// </summary>
      public sbyte End_saveDeviceToken(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_saveDeviceToken();
      }

      public sbyte saveDeviceToken(com.eldaza.ph.gen.HeaderP headerP, int id, string deviceToken)
      {
        System.IAsyncResult asyncResult = Begin_saveDeviceToken(null, null , headerP, id, deviceToken);
        return End_saveDeviceToken(asyncResult);
      }

      /// <summary>
      /// deviceToken is stored as given. args.Write serializes it during this method, so changing
      /// the caller's variable afterwards does not change the request.
      /// </summary>
      public System.IAsyncResult send_saveDeviceToken(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string deviceToken)
      {
        oprot_.WriteMessageBegin(new TMessage("saveDeviceToken", TMessageType.Call, seqid_));
        saveDeviceToken_args args = new saveDeviceToken_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.DeviceToken = deviceToken;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// An Exception-typed message is turned into a thrown TApplicationException before any
      /// saveDeviceToken_result is read.
      /// </summary>
      public sbyte recv_saveDeviceToken()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        saveDeviceToken_result result = new saveDeviceToken_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "saveDeviceToken failed: unknown result");
      }

      /// <summary>
      /// Sends four values: a HeaderP, an int id and two strings named ipAddress and osVersion.
      /// </summary>
      public System.IAsyncResult Begin_loadUser(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string ipAddress, string osVersion)
      {
        return send_loadUser(callback, state, headerP, id, ipAddress, osVersion);
      }

      /// <summary>
      /// Returns the UserP from the reply after the flush of the request completes.
      /// </summary>
      public com.eldaza.ph.gen.UserP End_loadUser(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadUser();
      }

      /// <summary>
      /// Blocking form. Both strings are passed through to send_loadUser without change.
      /// </summary>
      public com.eldaza.ph.gen.UserP loadUser(com.eldaza.ph.gen.HeaderP headerP, int id, string ipAddress, string osVersion)
      {
        System.IAsyncResult asyncResult = Begin_loadUser(null, null , headerP, id, ipAddress, osVersion);
        return End_loadUser(asyncResult);
      }

      /// <summary>
      /// All four fields are set on loadUser_args before Write, so the struct carries every
      /// argument in one message.
      /// </summary>
      public System.IAsyncResult send_loadUser(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, string ipAddress, string osVersion)
      {
        oprot_.WriteMessageBegin(new TMessage("loadUser", TMessageType.Call, seqid_));
        loadUser_args args = new loadUser_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.IpAddress = ipAddress;
        args.OsVersion = osVersion;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// The UserP comes from result.Success only when the isset flag shows the reply carried it.
      /// </summary>
      public com.eldaza.ph.gen.UserP recv_loadUser()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadUser_result result = new loadUser_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadUser failed: unknown result");
      }

      /// <summary>
      /// Sends the user's settings: an int language and three sbyte flags, along with a HeaderP and
      /// id.
      /// </summary>
      public System.IAsyncResult Begin_updateUserSettings(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, int language, sbyte bgmOn, sbyte efmOn, sbyte introPlayed)
      {
        return send_updateUserSettings(callback, state, headerP, id, language, bgmOn, efmOn, introPlayed);
      }

      /// <summary>
      /// Returns the server's sbyte answer for the update, read only after the flush ends.
      /// </summary>
      public sbyte End_updateUserSettings(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_updateUserSettings();
      }

      /// <summary>
      /// Six arguments pass straight through. The three sbyte flags are not limited to 0 or 1 here,
      /// and any value from -128 to 127 is written.
      /// </summary>
      public sbyte updateUserSettings(com.eldaza.ph.gen.HeaderP headerP, int id, int language, sbyte bgmOn, sbyte efmOn, sbyte introPlayed)
      {
        System.IAsyncResult asyncResult = Begin_updateUserSettings(null, null , headerP, id, language, bgmOn, efmOn, introPlayed);
        return End_updateUserSettings(asyncResult);
      }

      /// <summary>
      /// Each setting is copied into its own field of updateUserSettings_args, so the order of
      /// parameters must line up with the order of these assignments.
      /// </summary>
      public System.IAsyncResult send_updateUserSettings(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, int language, sbyte bgmOn, sbyte efmOn, sbyte introPlayed)
      {
        oprot_.WriteMessageBegin(new TMessage("updateUserSettings", TMessageType.Call, seqid_));
        updateUserSettings_args args = new updateUserSettings_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.Language = language;
        args.BgmOn = bgmOn;
        args.EfmOn = efmOn;
        args.IntroPlayed = introPlayed;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// The same success, rhe, MissingResult order applies. For example, a reply struct with only
      /// rhe set throws that rhe.
      /// </summary>
      public sbyte recv_updateUserSettings()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        updateUserSettings_result result = new updateUserSettings_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "updateUserSettings failed: unknown result");
      }

      /// <summary>
      /// Sends only a HeaderP and an int id.
      /// </summary>
      public System.IAsyncResult Begin_loadAssetState(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id)
      {
        return send_loadAssetState(callback, state, headerP, id);
      }

      /// <summary>
      /// Returns an AssetStateP, or throws the error the reply carries.
      /// </summary>
      public com.eldaza.ph.gen.AssetStateP End_loadAssetState(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadAssetState();
      }

      public com.eldaza.ph.gen.AssetStateP loadAssetState(com.eldaza.ph.gen.HeaderP headerP, int id)
      {
        System.IAsyncResult asyncResult = Begin_loadAssetState(null, null , headerP, id);
        return End_loadAssetState(asyncResult);
      }

      /// <summary>
      /// The smallest header-taking request here: two fields in loadAssetState_args.
      /// </summary>
      public System.IAsyncResult send_loadAssetState(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id)
      {
        oprot_.WriteMessageBegin(new TMessage("loadAssetState", TMessageType.Call, seqid_));
        loadAssetState_args args = new loadAssetState_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Reads loadAssetState_result. An unknown result is reported as MissingResult naming
      /// loadAssetState.
      /// </summary>
      public com.eldaza.ph.gen.AssetStateP recv_loadAssetState()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadAssetState_result result = new loadAssetState_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadAssetState failed: unknown result");
      }

      /// <summary>
      /// Sends a list of social platform id strings along with a HeaderP and id.
      /// </summary>
      public System.IAsyncResult Begin_loadFriends(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, System.Collections.Generic.List<string> socialPlatformIds)
      {
        return send_loadFriends(callback, state, headerP, id, socialPlatformIds);
      }

      /// <summary>
      /// Returns the list of FriendP read from the reply. A present but empty list still counts as
      /// success, because the isset flag decides.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.FriendP> End_loadFriends(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadFriends();
      }

      public System.Collections.Generic.List<com.eldaza.ph.gen.FriendP> loadFriends(com.eldaza.ph.gen.HeaderP headerP, int id, System.Collections.Generic.List<string> socialPlatformIds)
      {
        System.IAsyncResult asyncResult = Begin_loadFriends(null, null , headerP, id, socialPlatformIds);
        return End_loadFriends(asyncResult);
      }

      /// <summary>
      /// socialPlatformIds is read during args.Write, before this method returns, so changes to the
      /// list after send_loadFriends return do not reach the request.
      /// </summary>
      public System.IAsyncResult send_loadFriends(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, System.Collections.Generic.List<string> socialPlatformIds)
      {
        oprot_.WriteMessageBegin(new TMessage("loadFriends", TMessageType.Call, seqid_));
        loadFriends_args args = new loadFriends_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.SocialPlatformIds = socialPlatformIds;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// The list returned is the one built while reading the reply, so each call gives a new list.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.FriendP> recv_loadFriends()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadFriends_result result = new loadFriends_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadFriends failed: unknown result");
      }

      /// <summary>
      /// Sends a bool isEquipped and a list of short type codes with the HeaderP and id.
      /// </summary>
      public System.IAsyncResult Begin_loadOwnedItems(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, bool isEquipped, System.Collections.Generic.List<short> types)
      {
        return send_loadOwnedItems(callback, state, headerP, id, isEquipped, types);
      }

      /// <summary>
      /// Returns the list of OwnedItemP from the reply after the flush completes.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.OwnedItemP> End_loadOwnedItems(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadOwnedItems();
      }

      public System.Collections.Generic.List<com.eldaza.ph.gen.OwnedItemP> loadOwnedItems(com.eldaza.ph.gen.HeaderP headerP, int id, bool isEquipped, System.Collections.Generic.List<short> types)
      {
        System.IAsyncResult asyncResult = Begin_loadOwnedItems(null, null , headerP, id, isEquipped, types);
        return End_loadOwnedItems(asyncResult);
      }

      /// <summary>
      /// The types list goes into loadOwnedItems_args as given, and its elements are written as
      /// shorts.
      /// </summary>
      public System.IAsyncResult send_loadOwnedItems(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, bool isEquipped, System.Collections.Generic.List<short> types)
      {
        oprot_.WriteMessageBegin(new TMessage("loadOwnedItems", TMessageType.Call, seqid_));
        loadOwnedItems_args args = new loadOwnedItems_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.IsEquipped = isEquipped;
        args.Types = types;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// The reply is read in full, through ReadMessageEnd, before the result is checked, so the
      /// protocol is at the next message boundary whichever branch is taken.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.OwnedItemP> recv_loadOwnedItems()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadOwnedItems_result result = new loadOwnedItems_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadOwnedItems failed: unknown result");
      }

      /// <summary>
      /// Sends only a HeaderP and id and expects a list of StageP back.
      /// </summary>
      public System.IAsyncResult Begin_loadStageHistory(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id)
      {
        return send_loadStageHistory(callback, state, headerP, id);
      }

      /// <summary>
      /// Returns the StageP list that recv_loadStageHistory decodes.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.StageP> End_loadStageHistory(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadStageHistory();
      }

      public System.Collections.Generic.List<com.eldaza.ph.gen.StageP> loadStageHistory(com.eldaza.ph.gen.HeaderP headerP, int id)
      {
        System.IAsyncResult asyncResult = Begin_loadStageHistory(null, null , headerP, id);
        return End_loadStageHistory(asyncResult);
      }

      /// <summary>
      /// Two-field request, written and flushed like every other send_ method here.
      /// </summary>
      public System.IAsyncResult send_loadStageHistory(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id)
      {
        oprot_.WriteMessageBegin(new TMessage("loadStageHistory", TMessageType.Call, seqid_));
        loadStageHistory_args args = new loadStageHistory_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// An empty list with success set is returned as is. Only a reply missing both fields yields
      /// MissingResult.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.StageP> recv_loadStageHistory()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadStageHistory_result result = new loadStageHistory_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadStageHistory failed: unknown result");
      }

      /// <summary>
      /// Sends a list of int friend ids and a single StageP alongside the HeaderP and id, and gets
      /// StageP values back.
      /// </summary>
      public System.IAsyncResult Begin_loadStageScoreHistory(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, System.Collections.Generic.List<int> friendIds, com.eldaza.ph.gen.StageP stageP)
      {
        return send_loadStageScoreHistory(callback, state, headerP, id, friendIds, stageP);
      }

      /// <summary>
      /// Returns a StageP list, the same element type that stageP is sent as.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.StageP> End_loadStageScoreHistory(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadStageScoreHistory();
      }

      public System.Collections.Generic.List<com.eldaza.ph.gen.StageP> loadStageScoreHistory(com.eldaza.ph.gen.HeaderP headerP, int id, System.Collections.Generic.List<int> friendIds, com.eldaza.ph.gen.StageP stageP)
      {
        System.IAsyncResult asyncResult = Begin_loadStageScoreHistory(null, null , headerP, id, friendIds, stageP);
        return End_loadStageScoreHistory(asyncResult);
      }

      /// <summary>
      /// stageP is written as a nested struct inside loadStageScoreHistory_args, and friendIds as a
      /// list of ints.
      /// </summary>
      public System.IAsyncResult send_loadStageScoreHistory(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, System.Collections.Generic.List<int> friendIds, com.eldaza.ph.gen.StageP stageP)
      {
        oprot_.WriteMessageBegin(new TMessage("loadStageScoreHistory", TMessageType.Call, seqid_));
        loadStageScoreHistory_args args = new loadStageScoreHistory_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.FriendIds = friendIds;
        args.StageP = stageP;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// If the reply is an Exception message, the TApplicationException is thrown before any list
      /// is built.
      /// </summary>
      public System.Collections.Generic.List<com.eldaza.ph.gen.StageP> recv_loadStageScoreHistory()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadStageScoreHistory_result result = new loadStageScoreHistory_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadStageScoreHistory failed: unknown result");
      }

      /// <summary>
      /// Sends an int requestCode with the HeaderP and id, and gets a list of strings back.
      /// </summary>
      public System.IAsyncResult Begin_loadSocialRequestHistory(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, int requestCode)
      {
        return send_loadSocialRequestHistory(callback, state, headerP, id, requestCode);
      }

      /// <summary>
      /// Returns the string list from the reply once the request's flush has completed.
      /// </summary>
      public System.Collections.Generic.List<string> End_loadSocialRequestHistory(System.IAsyncResult asyncResult)
      {
        oprot_.Transport.EndFlush(asyncResult);
        return recv_loadSocialRequestHistory();
      }

      public System.Collections.Generic.List<string> loadSocialRequestHistory(com.eldaza.ph.gen.HeaderP headerP, int id, int requestCode)
      {
        System.IAsyncResult asyncResult = Begin_loadSocialRequestHistory(null, null , headerP, id, requestCode);
        return End_loadSocialRequestHistory(asyncResult);
      }

      /// <summary>
      /// requestCode is sent as a plain int with no check on its value.
      /// </summary>
      public System.IAsyncResult send_loadSocialRequestHistory(System.AsyncCallback callback, object state , com.eldaza.ph.gen.HeaderP headerP, int id, int requestCode)
      {
        oprot_.WriteMessageBegin(new TMessage("loadSocialRequestHistory", TMessageType.Call, seqid_));
        loadSocialRequestHistory_args args = new loadSocialRequestHistory_args();
        args.HeaderP = headerP;
        args.Id = id;
        args.RequestCode = requestCode;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        return oprot_.Transport.BeginFlush(callback, state);
      }

      /// <summary>
      /// Last of the reply readers. It follows the same order: exception message, success, rhe,
      /// then MissingResult naming loadSocialRequestHistory.
      /// </summary>
      public System.Collections.Generic.List<string> recv_loadSocialRequestHistory()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception)
        {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        loadSocialRequestHistory_result result = new loadSocialRequestHistory_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        if (result.__isset.rhe) {
          throw result.Rhe;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "loadSocialRequestHistory failed: unknown result");
      }

    }

  }

}
