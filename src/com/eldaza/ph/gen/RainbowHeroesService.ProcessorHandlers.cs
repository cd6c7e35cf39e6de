    /*
     * Server-side dispatch for RainbowHeroesService requests, plus the argument and result structs
     * of the endRequest call. Each *_Process method decodes one request's argument struct from the
     * input protocol and passes its fields to the matching method on iface_. It then writes a
     * Reply message carrying either the return value or an RHException, tagged with the caller's
     * sequence id. The endRequest_args and endRequest_result classes show the codec both sides
     * use: Read loops over tagged fields until a Stop marker, and Write emits only fields whose
     * __isset flag is raised. Within a handler the order is fixed: finish reading the request,
     * invoke, then write and flush the reply.
     */
    using System;
    using System.Text;
    using Thrift;
    using Thrift.Collections;
    using Thrift.Protocol;
    using Thrift.Transport;
    
namespace com.eldaza.ph.gen
{
    public partial class RainbowHeroesService {
        
        public partial class Processor : Thrift.TProcessor {
            
            /// <summary>
            /// Shared signature of every *_Process handler below, so any of them can be held and
            /// called through one delegate type. The seqid passed in is written unchanged into the
            /// reply header, which is how the calling side pairs a reply with its request.
            /// </summary>
            protected delegate void ProcessFunction(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot);
            
            /// <summary>
            /// Handles one updateUserSettings call. Only the argument struct and the message end
            /// are read here, so the message header must already have been consumed by whoever
            /// supplies seqid; reading it again would misalign the stream.
            /// </summary>
            public void updateUserSettings_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                updateUserSettings_args args = new updateUserSettings_args();
                // Read consumes fields until the Stop marker and skips unknown field ids, so a
                // request carrying extra fields still decodes; fields that never arrive keep
                // whatever value the fresh args object holds.
                args.Read(iprot);
                // Must come after the struct read and before any reply is written, so the input
                // protocol is left at a message boundary for the next request on the same
                // connection.
                iprot.ReadMessageEnd();
                // A new result has no __isset flag raised; on the path that reaches the reply
                // exactly one of Success or Rhe gets set, and that flag decides what result.Write
                // emits.
                updateUserSettings_result result = new updateUserSettings_result();
                try {
                    // The six decoded fields are passed positionally with no checks here. Only
                    // RHException is caught: any other exception leaves the method before a reply
                    // is written, so no Reply for this seqid is sent from here.
                    result.Success = iface_.updateUserSettings(args.HeaderP, args.Id, args.Language, args.BgmOn, args.EfmOn, args.IntroPlayed);
                } catch (RHException rhe) {
                    // The service's declared exception goes back as a field of an ordinary Reply,
                    // not as a Thrift Exception message, so the client sees it as the call's error
                    // result.
                    result.Rhe = rhe;
                }
                // The method name and seqid must match the request, since the client matches
                // incoming replies on them; a wrong name would be reported as a mismatched reply.
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("updateUserSettings", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                // Pushes any buffered bytes to the underlying transport; on a buffered or framed
                // transport the reply could otherwise sit unsent while the client waits.
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Same decode, invoke, reply sequence as updateUserSettings_Process, with only the
            /// header and the user Id forwarded.
            /// </summary>
            public void loadAssetState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadAssetState_args args = new loadAssetState_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadAssetState_result result = new loadAssetState_result();
                try {
                    // An RHException from loadAssetState becomes result.Rhe; the return value goes
                    // into Success only when the call returns normally.
                    result.Success = iface_.loadAssetState(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadAssetState", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadFriends; SocialPlatformIds is handed to the service exactly as decoded,
            /// so any limit on its size or content is up to the implementation behind iface_.
            /// </summary>
            public void loadFriends_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadFriends_args args = new loadFriends_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadFriends_result result = new loadFriends_result();
                try {
                    // Three arguments in declaration order: header, Id, then the platform id
                    // collection.
                    result.Success = iface_.loadFriends(args.HeaderP, args.Id, args.SocialPlatformIds);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadFriends", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadOwnedItems, forwarding the IsEquipped filter and the Types collection
            /// along with header and Id.
            /// </summary>
            public void loadOwnedItems_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadOwnedItems_args args = new loadOwnedItems_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadOwnedItems_result result = new loadOwnedItems_result();
                try {
                    // Argument order here must stay aligned with the interface method, since the
                    // call binds positionally and fields of the same type would swap silently.
                    result.Success = iface_.loadOwnedItems(args.HeaderP, args.Id, args.IsEquipped, args.Types);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadOwnedItems", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadStageHistory with just header and Id; the reply uses the same message
            /// name string as the method.
            /// </summary>
            public void loadStageHistory_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadStageHistory_args args = new loadStageHistory_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadStageHistory_result result = new loadStageHistory_result();
                try {
                    result.Success = iface_.loadStageHistory(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadStageHistory", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadStageScoreHistory, forwarding FriendIds and the StageP struct alongside
            /// header and Id.
            /// </summary>
            public void loadStageScoreHistory_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadStageScoreHistory_args args = new loadStageScoreHistory_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadStageScoreHistory_result result = new loadStageScoreHistory_result();
                try {
                    // FriendIds and StageP are passed through untouched; this handler neither
                    // copies nor validates them.
                    result.Success = iface_.loadStageScoreHistory(args.HeaderP, args.Id, args.FriendIds, args.StageP);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadStageScoreHistory", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadSocialRequestHistory, forwarding the RequestCode filter.
            /// </summary>
            public void loadSocialRequestHistory_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadSocialRequestHistory_args args = new loadSocialRequestHistory_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadSocialRequestHistory_result result = new loadSocialRequestHistory_result();
                try {
                    result.Success = iface_.loadSocialRequestHistory(args.HeaderP, args.Id, args.RequestCode);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadSocialRequestHistory", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles updateSocialRequestHistory, the widest social call here, with six arguments
            /// including EpisodeNo, SocialPlatformIds and InviteTokens.
            /// </summary>
            public void updateSocialRequestHistory_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                updateSocialRequestHistory_args args = new updateSocialRequestHistory_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                updateSocialRequestHistory_result result = new updateSocialRequestHistory_result();
                try {
                    // Both collections are forwarded as decoded; if the service throws RHException
                    // after partly applying the update, the reply still only reports the
                    // exception.
                    result.Success = iface_.updateSocialRequestHistory(args.HeaderP, args.Id, args.RequestCode, args.EpisodeNo, args.SocialPlatformIds, args.InviteTokens);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("updateSocialRequestHistory", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles requestSocialRequestReward, forwarding the sender's id and the request code
            /// for the reward lookup.
            /// </summary>
            public void requestSocialRequestReward_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                requestSocialRequestReward_args args = new requestSocialRequestReward_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                requestSocialRequestReward_result result = new requestSocialRequestReward_result();
                try {
                    result.Success = iface_.requestSocialRequestReward(args.HeaderP, args.Id, args.SenderId, args.RequestCode);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("requestSocialRequestReward", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadGiftHistory, filtered by GiftType.
            /// </summary>
            public void loadGiftHistory_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadGiftHistory_args args = new loadGiftHistory_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadGiftHistory_result result = new loadGiftHistory_result();
                try {
                    result.Success = iface_.loadGiftHistory(args.HeaderP, args.Id, args.GiftType);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadGiftHistory", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles updateGiftHistory for a single GiftId.
            /// </summary>
            public void updateGiftHistory_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                updateGiftHistory_args args = new updateGiftHistory_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                updateGiftHistory_result result = new updateGiftHistory_result();
                try {
                    result.Success = iface_.updateGiftHistory(args.HeaderP, args.Id, args.GiftId);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("updateGiftHistory", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles buyCrystal, forwarding InAppPurchaseId and FriendId.
            /// </summary>
            public void buyCrystal_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                buyCrystal_args args = new buyCrystal_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                buyCrystal_result result = new buyCrystal_result();
                try {
                    // The handler adds nothing to the purchase: no retry, dedupe or receipt
                    // handling happens here, only a direct forward to iface_.
                    result.Success = iface_.buyCrystal(args.HeaderP, args.Id, args.InAppPurchaseId, args.FriendId);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("buyCrystal", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles buyCrystalMobile, which has the longest argument list: header, PlatformType,
            /// Id, FriendId, ProductId, TransId, Receipt and Signature.
            /// </summary>
            public void buyCrystalMobile_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                buyCrystalMobile_args args = new buyCrystalMobile_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                buyCrystalMobile_result result = new buyCrystalMobile_result();
                try {
                    // PlatformType sits second, before Id, unlike most calls here; keep that order
                    // when changing either side.
                    result.Success = iface_.buyCrystalMobile(args.HeaderP, args.PlatformType, args.Id, args.FriendId, args.ProductId, args.TransId, args.Receipt, args.Signature);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("buyCrystalMobile", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles buyItem, again with PlatformType placed before Id.
            /// </summary>
            public void buyItem_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                buyItem_args args = new buyItem_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                buyItem_result result = new buyItem_result();
                try {
                    result.Success = iface_.buyItem(args.HeaderP, args.PlatformType, args.Id, args.ProductId);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("buyItem", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles buyItemQuantity; identical to buyItem except that Quantity is passed as the
            /// final argument.
            /// </summary>
            public void buyItemQuantity_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                buyItemQuantity_args args = new buyItemQuantity_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                buyItemQuantity_result result = new buyItemQuantity_result();
                try {
                    // Quantity reaches the service exactly as decoded, with no range check in this
                    // handler.
                    result.Success = iface_.buyItemQuantity(args.HeaderP, args.PlatformType, args.Id, args.ProductId, args.Quantity);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("buyItemQuantity", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles requestFreeCrystalReward with header and Id only.
            /// </summary>
            public void requestFreeCrystalReward_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                requestFreeCrystalReward_args args = new requestFreeCrystalReward_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                requestFreeCrystalReward_result result = new requestFreeCrystalReward_result();
                try {
                    result.Success = iface_.requestFreeCrystalReward(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("requestFreeCrystalReward", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles updateReviewState with header and Id only.
            /// </summary>
            public void updateReviewState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                updateReviewState_args args = new updateReviewState_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                updateReviewState_result result = new updateReviewState_result();
                try {
                    result.Success = iface_.updateReviewState(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("updateReviewState", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles updateLikeState with header and Id only.
            /// </summary>
            public void updateLikeState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                updateLikeState_args args = new updateLikeState_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                updateLikeState_result result = new updateLikeState_result();
                try {
                    result.Success = iface_.updateLikeState(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("updateLikeState", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles requestDailyBonusReward with header and Id only.
            /// </summary>
            public void requestDailyBonusReward_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                requestDailyBonusReward_args args = new requestDailyBonusReward_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                requestDailyBonusReward_result result = new requestDailyBonusReward_result();
                try {
                    result.Success = iface_.requestDailyBonusReward(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("requestDailyBonusReward", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles inviteFriends, forwarding the InviteTokens collection.
            /// </summary>
            public void inviteFriends_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                inviteFriends_args args = new inviteFriends_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                inviteFriends_result result = new inviteFriends_result();
                try {
                    result.Success = iface_.inviteFriends(args.HeaderP, args.Id, args.InviteTokens);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("inviteFriends", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadInvitedFriends with header and Id only.
            /// </summary>
            public void loadInvitedFriends_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadInvitedFriends_args args = new loadInvitedFriends_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadInvitedFriends_result result = new loadInvitedFriends_result();
                try {
                    result.Success = iface_.loadInvitedFriends(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadInvitedFriends", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles requestOpenEpisode with header and Id only.
            /// </summary>
            public void requestOpenEpisode_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                requestOpenEpisode_args args = new requestOpenEpisode_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                requestOpenEpisode_result result = new requestOpenEpisode_result();
                try {
                    result.Success = iface_.requestOpenEpisode(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("requestOpenEpisode", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles loadEpisodeKey for one EpisodeNo.
            /// </summary>
            public void loadEpisodeKey_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                loadEpisodeKey_args args = new loadEpisodeKey_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                loadEpisodeKey_result result = new loadEpisodeKey_result();
                try {
                    result.Success = iface_.loadEpisodeKey(args.HeaderP, args.Id, args.EpisodeNo);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("loadEpisodeKey", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles updateGameModeState, forwarding the GameModeStateP struct.
            /// </summary>
            public void updateGameModeState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                updateGameModeState_args args = new updateGameModeState_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                updateGameModeState_result result = new updateGameModeState_result();
                try {
                    result.Success = iface_.updateGameModeState(args.HeaderP, args.Id, args.GameModeStateP);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("updateGameModeState", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles logPlayHistory, forwarding Host and a Json payload as decoded.
            /// </summary>
            public void logPlayHistory_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                logPlayHistory_args args = new logPlayHistory_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                logPlayHistory_result result = new logPlayHistory_result();
                try {
                    result.Success = iface_.logPlayHistory(args.HeaderP, args.Id, args.Host, args.Json);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("logPlayHistory", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles logActiveUser, forwarding OsVersion.
            /// </summary>
            public void logActiveUser_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                logActiveUser_args args = new logActiveUser_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                logActiveUser_result result = new logActiveUser_result();
                try {
                    result.Success = iface_.logActiveUser(args.HeaderP, args.Id, args.OsVersion);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("logActiveUser", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles logActiveUserCountry; same as logActiveUser, with Country added as the last
            /// argument.
            /// </summary>
            public void logActiveUserCountry_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                logActiveUserCountry_args args = new logActiveUserCountry_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                logActiveUserCountry_result result = new logActiveUserCountry_result();
                try {
                    result.Success = iface_.logActiveUserCountry(args.HeaderP, args.Id, args.OsVersion, args.Country);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("logActiveUserCountry", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles updateRainbowState with header and Id only.
            /// </summary>
            public void updateRainbowState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                updateRainbowState_args args = new updateRainbowState_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                updateRainbowState_result result = new updateRainbowState_result();
                try {
                    result.Success = iface_.updateRainbowState(args.HeaderP, args.Id);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("updateRainbowState", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles checkOrderHistoryByRequestId; it is the one handler here that takes no user
            /// Id, only the header and RequestId.
            /// </summary>
            public void checkOrderHistoryByRequestId_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                checkOrderHistoryByRequestId_args args = new checkOrderHistoryByRequestId_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                checkOrderHistoryByRequestId_result result = new checkOrderHistoryByRequestId_result();
                try {
                    result.Success = iface_.checkOrderHistoryByRequestId(args.HeaderP, args.RequestId);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("checkOrderHistoryByRequestId", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles synchronizeUserData, forwarding the SyncDataP struct and RequestStageNo.
            /// </summary>
            public void synchronizeUserData_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                synchronizeUserData_args args = new synchronizeUserData_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                synchronizeUserData_result result = new synchronizeUserData_result();
                try {
                    result.Success = iface_.synchronizeUserData(args.HeaderP, args.Id, args.SyncDataP, args.RequestStageNo);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("synchronizeUserData", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
            
            /// <summary>
            /// Handles requestMaxLevelReward, forwarding the Star value; this is the last handler
            /// in the class.
            /// </summary>
            public void requestMaxLevelReward_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
            {
                requestMaxLevelReward_args args = new requestMaxLevelReward_args();
                args.Read(iprot);
                iprot.ReadMessageEnd();
                requestMaxLevelReward_result result = new requestMaxLevelReward_result();
                try {
                    result.Success = iface_.requestMaxLevelReward(args.HeaderP, args.Id, args.Star);
                } catch (RHException rhe) {
                    result.Rhe = rhe;
                }
                oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("requestMaxLevelReward", Thrift.Protocol.TMessageType.Reply, seqid)); 
                result.Write(oprot);
                oprot.WriteMessageEnd();
                oprot.Transport.Flush();
            }
        }

        
        /// <summary>
        /// Argument struct for endRequest, holding only the request header as field id 1.
        /// </summary>
        public class endRequest_args : TAbstractBase, TBase
        {
            /// <summary>
            /// Backing store for HeaderP; null until assigned or read.
            /// </summary>
            private HeaderP _headerP;
            
            /// <summary>
            /// One flag per field. The property setter raises it, and Write and ToString require it
            /// before emitting the field, so "assigned" is tracked separately from "non-null".
            /// </summary>
            public struct Isset {
                public bool headerP;
            }
            public Isset __isset;
            
            public endRequest_args() {
            }
            
            /// <summary>
            /// Assigning null still raises __isset.headerP; Write and ToString then skip the field
            /// anyway because of their null check.
            /// </summary>
            public HeaderP HeaderP {
                get {
                    return _headerP;
                }
                set {
                    __isset.headerP = true;
                    this._headerP = value;
                }
            }
            
            /// <summary>
            /// Fields may arrive in any order until Stop. Field 1 with struct type is read into a
            /// new HeaderP. Field 1 with any other wire type, and every other id, is skipped whole,
            /// so decoding survives a peer whose definition differs.
            /// </summary>
            public void Read (TProtocol iprot)
            {
                TField field;
                iprot.ReadStructBegin();
                while (true)
                {
                    field = iprot.ReadFieldBegin();
                    if (field.Type == TType.Stop) { 
                        break;
                    }
                    switch (field.ID)
                    {
                        case 1:
                            if (field.Type == TType.Struct) {
                                this.HeaderP = new HeaderP();
                                // HeaderP here resolves to the property just assigned, so the new
                                // instance fills itself from iprot.
                                HeaderP.Read(iprot);
                            } else { 
                                TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        default: 
                            TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    // Runs after every field, including skipped ones, keeping begin and end calls
                    // balanced for protocols that track nesting.
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }
            
            /// <summary>
            /// Writes headerP only when it is both flagged and non-null, so an object built with
            /// the default constructor serializes as just the Stop marker.
            /// </summary>
            public void Write(TProtocol oprot) {
                TStruct struc = new TStruct("endRequest_args");
                oprot.WriteStructBegin(struc);
                // One TField is reused for every field written; Name, Type and ID are overwritten
                // before each WriteFieldBegin.
                TField field = new TField();
                if (this.HeaderP != null && __isset.headerP) {
                    field.Name = "headerP";
                    field.Type = TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    this.HeaderP.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                // The Stop marker is what ends the Read loop on the receiving side; omitting it
                // would make the reader consume the following bytes as fields.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }
            
            /// <summary>
            /// With a single field the separator branch never fires, so the output is either
            /// "endRequest_args()" or "endRequest_args(HeaderP: ...)".
            /// </summary>
            public override string ToString() {
                StringBuilder __sb = new StringBuilder("endRequest_args(");
                bool __first = true;
                if (this.HeaderP != null && __isset.headerP) {
                    if(!__first) { __sb.Append(", "); }
                    __first = false;
                    __sb.Append("HeaderP: ");
                    __sb.Append(this.HeaderP== null ? "<null>" : this.HeaderP.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }

        }
        
        
        public partial class endRequest_result : TAbstractBase, TBase
        {
            /// <summary>
            /// Success is the one-byte signed return slot, field id 0.
            /// </summary>
            private sbyte _success;
            /// <summary>
            /// Rhe is the declared exception slot, field id 1.
            /// </summary>
            private RHException _rhe;
            
            /// <summary>
            /// Flags for both slots. Because sbyte cannot be null, the success flag is the only way
            /// to tell a returned 0 from no return value.
            /// </summary>
            public struct Isset {
                public bool success;
                public bool rhe;
            }
            public Isset __isset;
            
            public endRequest_result() {
            }
            
            /// <summary>
            /// Setting Success to 0 still raises its flag, so a zero return is written and read
            /// back as set, not as absent.
            /// </summary>
            public sbyte Success {
                get {
                    return _success;
                }
                set {
                    __isset.success = true;
                    this._success = value;
                }
            }
            
            public RHException Rhe {
                get {
                    return _rhe;
                }
                set {
                    __isset.rhe = true;
                    this._rhe = value;
                }
            }
            
            /// <summary>
            /// Same loop as endRequest_args.Read. Id 0 is accepted only as Byte and id 1 only as
            /// Struct; a mismatched type is skipped. If both ids appear on the wire, both flags end
            /// up raised.
            /// </summary>
            public void Read (TProtocol iprot)
            {
                TField field;
                iprot.ReadStructBegin();
                while (true)
                {
                    field = iprot.ReadFieldBegin();
                    if (field.Type == TType.Stop) { 
                        break;
                    }
                    switch (field.ID)
                    {
                        case 0:
                            if (field.Type == TType.Byte) {
                                Success = iprot.ReadByte();
                            } else { 
                                TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 1:
                            if (field.Type == TType.Struct) {
                                Rhe = new RHException();
                                Rhe.Read(iprot);
                            } else { 
                                TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        default: 
                            TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }
            
            public void Write(TProtocol oprot) {
                TStruct struc = new TStruct("endRequest_result");
                oprot.WriteStructBegin(struc);
                TField field = new TField();
                // Success takes precedence: when its flag is raised, Rhe is not written even if it
                // is also flagged. For example, setting Rhe and then Success = 1 writes only field
                // 0 with value 1.
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = TType.Byte;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteByte(Success);
                    oprot.WriteFieldEnd();
                } else if (this.__isset.rhe) {
                    // Rhe flagged but null writes no field, leaving a result struct that holds
                    // only the Stop marker.
                    if (Rhe != null) {
                        field.Name = "Rhe";
                        field.Type = TType.Struct;
                        field.ID = 1;
                        oprot.WriteFieldBegin(field);
                        Rhe.Write(oprot);
                        oprot.WriteFieldEnd();
                    }
                }
                // Ends the struct whichever branch ran, including when neither field was written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            /// <summary>
            /// Unlike Write, this lists both fields when both are set, for example
            /// "endRequest_result(Success: 1, Rhe: ...)", so the log text can show more than a
            /// serialized reply would carry.
            /// </summary>
            public override string ToString() {
                StringBuilder __sb = new StringBuilder("endRequest_result(");
                bool __first = true;
                if (__isset.success) {
                    if(!__first) { __sb.Append(", "); }
                    __first = false;
                    __sb.Append("Success: ");
                    // Appends the signed decimal value, so a byte read as 255 from the wire prints
                    // as -1.
                    __sb.Append(Success);
                }
                // Rhe is printed only when flagged and non-null, matching the condition Write uses
                // for that field.
                if (Rhe != null && __isset.rhe) {
                    if(!__first) { __sb.Append(", "); }
                    __first = false;
                    __sb.Append("Rhe: ");
                    __sb.Append(Rhe== null ? "<null>" : Rhe.ToString());
                }
                __sb.Append(")");
                return __sb.ToString();
            }
        }
    }
}
