/*
 * Declares the contract of a remote game service and three of the record types it exchanges, all
 * serialized with the Apache Thrift protocol library. In Iface, each operation appears three
 * times: a blocking method, a Begin_ method that starts the call with a callback and state object,
 * and an End_ method that takes the IAsyncResult from Begin_ and gives back the same return type.
 * RainbowStateP, RemoveTile and StageP share one design. Each property setter records in a public
 * __isset struct that the field was assigned. Read sets properties from a protocol stream by field
 * ID, and Write and ToString output only the fields whose flag is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace com.eldaza.ph.gen
{
  public partial class RainbowHeroesService {
    /// <summary>
    /// Most operations take a HeaderP as their first argument. Only three do not:
    /// loadServerDateTime, loadSession and saveNewUser. endRequest and checkOrderHistoryByRequestId
    /// take the header but no int id. Every other operation also takes an int id right after it.
    /// Many operations return a single sbyte, and the interface gives no meaning to its values, so
    /// callers must not assume one from the signature alone.
    /// </summary>
    public interface Iface {
      sbyte endRequest(HeaderP headerP);
      /// <summary>
      /// The Begin_/End_ pair follows the .NET asynchronous pattern. The IAsyncResult returned here
      /// is the value End_endRequest takes to produce the sbyte that endRequest would have returned
      /// directly.
      /// </summary>
      IAsyncResult Begin_endRequest(AsyncCallback callback, object state, HeaderP headerP);
      sbyte End_endRequest(IAsyncResult asyncResult);
      int loadServerDateTime(string appVersion);
      IAsyncResult Begin_loadServerDateTime(AsyncCallback callback, object state, string appVersion);
      int End_loadServerDateTime(IAsyncResult asyncResult);
      /// <summary>
      /// loadSession returns a HeaderP, the same type that nearly every other operation here takes
      /// as its first argument. It also takes no header itself.
      /// </summary>
      HeaderP loadSession(UserIdType type, string source, EnvironmentType environment);
      IAsyncResult Begin_loadSession(AsyncCallback callback, object state, UserIdType type, string source, EnvironmentType environment);
      HeaderP End_loadSession(IAsyncResult asyncResult);
      /// <summary>
      /// Like loadSession, saveNewUser needs no HeaderP. It identifies the caller only by id type,
      /// platform and the social platform id string.
      /// </summary>
      NewUserP saveNewUser(UserIdType type, PlatformType platformType, string socialPlatformId);
      IAsyncResult Begin_saveNewUser(AsyncCallback callback, object state, UserIdType type, PlatformType platformType, string socialPlatformId);
      NewUserP End_saveNewUser(IAsyncResult asyncResult);
      sbyte isFacebookIdLinked(HeaderP headerP, int id, string socialPlatformId);
      IAsyncResult Begin_isFacebookIdLinked(AsyncCallback callback, object state, HeaderP headerP, int id, string socialPlatformId);
      sbyte End_isFacebookIdLinked(IAsyncResult asyncResult);
      sbyte saveFacebookConnectInfo(HeaderP headerP, int id, string socialPlatformId);
      IAsyncResult Begin_saveFacebookConnectInfo(AsyncCallback callback, object state, HeaderP headerP, int id, string socialPlatformId);
      sbyte End_saveFacebookConnectInfo(IAsyncResult asyncResult);
      sbyte saveDeviceToken(HeaderP headerP, int id, string deviceToken);
      IAsyncResult Begin_saveDeviceToken(AsyncCallback callback, object state, HeaderP headerP, int id, string deviceToken);
      sbyte End_saveDeviceToken(IAsyncResult asyncResult);
      UserP loadUser(HeaderP headerP, int id, string ipAddress, string osVersion);
      IAsyncResult Begin_loadUser(AsyncCallback callback, object state, HeaderP headerP, int id, string ipAddress, string osVersion);
      UserP End_loadUser(IAsyncResult asyncResult);
      sbyte updateUserSettings(HeaderP headerP, int id, int language, sbyte bgmOn, sbyte efmOn, sbyte introPlayed);
      IAsyncResult Begin_updateUserSettings(AsyncCallback callback, object state, HeaderP headerP, int id, int language, sbyte bgmOn, sbyte efmOn, sbyte introPlayed);
      sbyte End_updateUserSettings(IAsyncResult asyncResult);
      AssetStateP loadAssetState(HeaderP headerP, int id);
      IAsyncResult Begin_loadAssetState(AsyncCallback callback, object state, HeaderP headerP, int id);
      AssetStateP End_loadAssetState(IAsyncResult asyncResult);
      /// <summary>
      /// The input is a list of social platform id strings, and the result is a list of FriendP
      /// records. Nothing in the signature ties result positions to input positions.
      /// </summary>
      List<FriendP> loadFriends(HeaderP headerP, int id, List<string> socialPlatformIds);
      IAsyncResult Begin_loadFriends(AsyncCallback callback, object state, HeaderP headerP, int id, List<string> socialPlatformIds);
      List<FriendP> End_loadFriends(IAsyncResult asyncResult);
      /// <summary>
      /// Two filters narrow the owned-item lookup: the isEquipped flag and a list of short type
      /// codes. How an empty types list is treated is left to the implementation.
      /// </summary>
      List<OwnedItemP> loadOwnedItems(HeaderP headerP, int id, bool isEquipped, List<short> types);
      IAsyncResult Begin_loadOwnedItems(AsyncCallback callback, object state, HeaderP headerP, int id, bool isEquipped, List<short> types);
      List<OwnedItemP> End_loadOwnedItems(IAsyncResult asyncResult);
      List<StageP> loadStageHistory(HeaderP headerP, int id);
      IAsyncResult Begin_loadStageHistory(AsyncCallback callback, object state, HeaderP headerP, int id);
      List<StageP> End_loadStageHistory(IAsyncResult asyncResult);
      /// <summary>
      /// Takes a StageP record (defined below) alongside the friend id list. The StageP is
      /// serialized through its own Write, so only the fields whose __isset flag is set on that
      /// instance reach the other side.
      /// </summary>
      List<StageP> loadStageScoreHistory(HeaderP headerP, int id, List<int> friendIds, StageP stageP);
      IAsyncResult Begin_loadStageScoreHistory(AsyncCallback callback, object state, HeaderP headerP, int id, List<int> friendIds, StageP stageP);
      List<StageP> End_loadStageScoreHistory(IAsyncResult asyncResult);
      List<string> loadSocialRequestHistory(HeaderP headerP, int id, int requestCode);
      IAsyncResult Begin_loadSocialRequestHistory(AsyncCallback callback, object state, HeaderP headerP, int id, int requestCode);
      List<string> End_loadSocialRequestHistory(IAsyncResult asyncResult);
      /// <summary>
      /// Carries two separate string lists, socialPlatformIds and inviteTokens, plus a short
      /// episodeNo. The interface itself does not require the two lists to have equal length.
      /// </summary>
      sbyte updateSocialRequestHistory(HeaderP headerP, int id, int requestCode, short episodeNo, List<string> socialPlatformIds, List<string> inviteTokens);
      IAsyncResult Begin_updateSocialRequestHistory(AsyncCallback callback, object state, HeaderP headerP, int id, int requestCode, short episodeNo, List<string> socialPlatformIds, List<string> inviteTokens);
      sbyte End_updateSocialRequestHistory(IAsyncResult asyncResult);
      List<int> requestSocialRequestReward(HeaderP headerP, int id, int senderId, int requestCode);
      IAsyncResult Begin_requestSocialRequestReward(AsyncCallback callback, object state, HeaderP headerP, int id, int senderId, int requestCode);
      List<int> End_requestSocialRequestReward(IAsyncResult asyncResult);
      List<GiftP> loadGiftHistory(HeaderP headerP, int id, GiftType giftType);
      IAsyncResult Begin_loadGiftHistory(AsyncCallback callback, object state, HeaderP headerP, int id, GiftType giftType);
      List<GiftP> End_loadGiftHistory(IAsyncResult asyncResult);
      sbyte updateGiftHistory(HeaderP headerP, int id, int giftId);
      IAsyncResult Begin_updateGiftHistory(AsyncCallback callback, object state, HeaderP headerP, int id, int giftId);
      sbyte End_updateGiftHistory(IAsyncResult asyncResult);
      sbyte buyCrystal(HeaderP headerP, int id, int inAppPurchaseId, int friendId);
      IAsyncResult Begin_buyCrystal(AsyncCallback callback, object state, HeaderP headerP, int id, int inAppPurchaseId, int friendId);
      sbyte End_buyCrystal(IAsyncResult asyncResult);
      /// <summary>
      /// The mobile purchase variant passes productId, transId, receipt and signature as plain
      /// strings, next to the platform type and friend id. It returns the same single sbyte shape
      /// as buyCrystal.
      /// </summary>
      sbyte buyCrystalMobile(HeaderP headerP, PlatformType platformType, int id, int friendId, string productId, string transId, string receipt, string signature);
      IAsyncResult Begin_buyCrystalMobile(AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int friendId, string productId, string transId, string receipt, string signature);
      sbyte End_buyCrystalMobile(IAsyncResult asyncResult);
      sbyte buyItem(HeaderP headerP, PlatformType platformType, int id, int productId);
      IAsyncResult Begin_buyItem(AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId);
      sbyte End_buyItem(IAsyncResult asyncResult);
      /// <summary>
      /// Differs from buyItem only by the extra int quantity argument. Both return one sbyte.
      /// </summary>
      sbyte buyItemQuantity(HeaderP headerP, PlatformType platformType, int id, int productId, int quantity);
      IAsyncResult Begin_buyItemQuantity(AsyncCallback callback, object state, HeaderP headerP, PlatformType platformType, int id, int productId, int quantity);
      sbyte End_buyItemQuantity(IAsyncResult asyncResult);
      List<int> requestFreeCrystalReward(HeaderP headerP, int id);
      IAsyncResult Begin_requestFreeCrystalReward(AsyncCallback callback, object state, HeaderP headerP, int id);
      List<int> End_requestFreeCrystalReward(IAsyncResult asyncResult);
      sbyte updateReviewState(HeaderP headerP, int id);
      IAsyncResult Begin_updateReviewState(AsyncCallback callback, object state, HeaderP headerP, int id);
      sbyte End_updateReviewState(IAsyncResult asyncResult);
      sbyte updateLikeState(HeaderP headerP, int id);
      IAsyncResult Begin_updateLikeState(AsyncCallback callback, object state, HeaderP headerP, int id);
      sbyte End_updateLikeState(IAsyncResult asyncResult);
      List<int> requestDailyBonusReward(HeaderP headerP, int id);
      IAsyncResult Begin_requestDailyBonusReward(AsyncCallback callback, object state, HeaderP headerP, int id);
      List<int> End_requestDailyBonusReward(IAsyncResult asyncResult);
      List<int> inviteFriends(HeaderP headerP, int id, List<string> inviteTokens);
      IAsyncResult Begin_inviteFriends(AsyncCallback callback, object state, HeaderP headerP, int id, List<string> inviteTokens);
      List<int> End_inviteFriends(IAsyncResult asyncResult);
      List<string> loadInvitedFriends(HeaderP headerP, int id);
      IAsyncResult Begin_loadInvitedFriends(AsyncCallback callback, object state, HeaderP headerP, int id);
      List<string> End_loadInvitedFriends(IAsyncResult asyncResult);
      sbyte requestOpenEpisode(HeaderP headerP, int id);
      IAsyncResult Begin_requestOpenEpisode(AsyncCallback callback, object state, HeaderP headerP, int id);
      sbyte End_requestOpenEpisode(IAsyncResult asyncResult);
      EpisodeKeyP loadEpisodeKey(HeaderP headerP, int id, short episodeNo);
      IAsyncResult Begin_loadEpisodeKey(AsyncCallback callback, object state, HeaderP headerP, int id, short episodeNo);
      EpisodeKeyP End_loadEpisodeKey(IAsyncResult asyncResult);
      /// <summary>
      /// This is one of the few operations that both sends a record (GameModeStateP) and receives a
      /// different record type (GameResultP).
      /// </summary>
      GameResultP updateGameModeState(HeaderP headerP, int id, GameModeStateP gameModeStateP);
      IAsyncResult Begin_updateGameModeState(AsyncCallback callback, object state, HeaderP headerP, int id, GameModeStateP gameModeStateP);
      GameResultP End_updateGameModeState(IAsyncResult asyncResult);
      sbyte logPlayHistory(HeaderP headerP, int id, string host, string json);
      IAsyncResult Begin_logPlayHistory(AsyncCallback callback, object state, HeaderP headerP, int id, string host, string json);
      sbyte End_logPlayHistory(IAsyncResult asyncResult);
      sbyte logActiveUser(HeaderP headerP, int id, string osVersion);
      IAsyncResult Begin_logActiveUser(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion);
      sbyte End_logActiveUser(IAsyncResult asyncResult);
      sbyte logActiveUserCountry(HeaderP headerP, int id, string osVersion, string country);
      IAsyncResult Begin_logActiveUserCountry(AsyncCallback callback, object state, HeaderP headerP, int id, string osVersion, string country);
      sbyte End_logActiveUserCountry(IAsyncResult asyncResult);
      RainbowStateP updateRainbowState(HeaderP headerP, int id);
      IAsyncResult Begin_updateRainbowState(AsyncCallback callback, object state, HeaderP headerP, int id);
      RainbowStateP End_updateRainbowState(IAsyncResult asyncResult);
      sbyte checkOrderHistoryByRequestId(HeaderP headerP, string requestId);
      IAsyncResult Begin_checkOrderHistoryByRequestId(AsyncCallback callback, object state, HeaderP headerP, string requestId);
      sbyte End_checkOrderHistoryByRequestId(IAsyncResult asyncResult);
      /// <summary>
      /// synchronizeUserData both takes and returns a SyncDataP, together with a short
      /// requestStageNo.
      /// </summary>
      SyncDataP synchronizeUserData(HeaderP headerP, int id, SyncDataP syncDataP, short requestStageNo);
      IAsyncResult Begin_synchronizeUserData(AsyncCallback callback, object state, HeaderP headerP, int id, SyncDataP syncDataP, short requestStageNo);
      SyncDataP End_synchronizeUserData(IAsyncResult asyncResult);
      List<int> requestMaxLevelReward(HeaderP headerP, int id, short star);
      IAsyncResult Begin_requestMaxLevelReward(AsyncCallback callback, object state, HeaderP headerP, int id, short star);
      List<int> End_requestMaxLevelReward(IAsyncResult asyncResult);
    }
  }

  /// <summary>
  /// The wire form has two optional fields: ID 1 is an I16 and ID 2 is an I32. The matching __isset
  /// flags decide which of them Write emits.
  /// </summary>
  [Serializable]
  public class RainbowStateP : TAbstractBase, TBase
  {
    /// <summary>
    /// Backing fields start at zero. Only the __isset flags can tell "never assigned" apart from
    /// "assigned zero".
    /// </summary>
    private short _rainbow;
    private int _time;
    /// <summary>
    /// The flags are public. A caller can clear one to drop a field from Write and ToString without
    /// changing the stored value. Setting one without assigning the field makes Write send the
    /// current backing value, which may still be zero.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool rainbow;
      public bool time;
    }

    /// <summary>
    /// A fresh instance has every flag false. Write then emits only the struct framing and the stop
    /// marker, and ToString returns "RainbowStateP()".
    /// </summary>
    public RainbowStateP() {
    }

    public short Rainbow
    {
      get
      {
        return _rainbow;
      }
      set
      {
        // The flag is set on every assignment, including a zero. For example, Rainbow = 0 makes
        // Write emit field 1 with value 0.
        __isset.rainbow = true;
        this._rainbow = value;
      }
    }

    public int Time
    {
      get
      {
        return _time;
      }
      set
      {
        __isset.time = true;
        this._time = value;
      }
    }

    /// <summary>
    /// Reads field headers in a loop until the Stop marker, dispatching on the numeric field ID.
    /// Values are stored through the properties, so each field read also sets its __isset flag.
    /// Fields absent from the input are neither cleared nor reset. Reading into an already used
    /// instance therefore keeps earlier values and flags for any field the stream does not contain.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // Both the ID and the wire type must match. If field 1 arrives typed as I32, it is
            // skipped whole, and Rainbow keeps its earlier value and flag.
            if (field.Type == TType.I16) {
              Rainbow = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Time = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Any unrecognized field ID is consumed and discarded. Input carrying extra fields still
          // reads, and the known fields are still set.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs after every field, including skipped ones, so the protocol stays
        // paired with each ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// The IDs and wire types written here must stay the same as those Read checks. If they
    /// diverge, the other side silently skips the field instead of failing.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RainbowStateP");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Its name, type and ID are overwritten before each
      // WriteFieldBegin.
      TField field = new TField();
      if (__isset.rainbow) {
        field.Name = "rainbow";
        field.Type = TType.I16;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Rainbow);
        oprot.WriteFieldEnd();
      }
      if (__isset.time) {
        field.Name = "time";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Time);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the field loop in Read on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists only the set fields in ID order, using __first to put separators between entries. For
    /// example, with only Time = 5 assigned, the result is "RainbowStateP(Time: 5)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RainbowStateP(");
      bool __first = true;
      if (__isset.rainbow) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rainbow: ");
        __sb.Append(Rainbow);
      }
      if (__isset.time) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Time: ");
        __sb.Append(Time);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

  /// <summary>
  /// Pairs a TileType with an I32 count. The enum travels on the wire as its underlying I32 value
  /// in field 1, and the count is field 2.
  /// </summary>
  [Serializable]
  public class RemoveTile : TAbstractBase, TBase
  {
    private TileType _tileType;
    private int _removeCount;
    /// <summary>
    /// As in the other records, these public flags control which fields Write and ToString include.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool tileType;
      public bool removeCount;
    }

    /// <summary>
    /// Both flags start false, so a new RemoveTile serializes to an empty struct until a property
    /// is assigned.
    /// </summary>
    public RemoveTile() {
    }

    public TileType TileType
    {
      get
      {
        return _tileType;
      }
      set
      {
        // Assigning TileType sets the flag even for the enum's zero value, so that value is then
        // always written.
        __isset.tileType = true;
        this._tileType = value;
      }
    }

    public int RemoveCount
    {
      get
      {
        return _removeCount;
      }
      set
      {
        __isset.removeCount = true;
        this._removeCount = value;
      }
    }

    /// <summary>
    /// Follows the same loop-until-Stop, match-ID-and-type, skip-otherwise scheme as
    /// RainbowStateP.Read.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              // Casting an int to a C# enum does no range check. A number with no named TileType
              // member is stored as is, and its flag is set.
              TileType = (TileType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              RemoveCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are consumed so that the read stays aligned with the stream.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RemoveTile");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.tileType) {
        field.Name = "tileType";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The enum is converted back to its int value. An unnamed value read earlier is therefore
        // written out unchanged.
        oprot.WriteI32((int)TileType);
        oprot.WriteFieldEnd();
      }
      if (__isset.removeCount) {
        field.Name = "removeCount";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RemoveCount);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Appending an enum uses its ToString. A defined value prints its member name, and an unnamed
    /// value prints as its number.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RemoveTile(");
      bool __first = true;
      if (__isset.tileType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TileType: ");
        // For example, with only TileType set, the output is "RemoveTile(TileType: " followed by
        // the enum text and ")".
        __sb.Append(TileType);
      }
      if (__isset.removeCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RemoveCount: ");
        __sb.Append(RemoveCount);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

  /// <summary>
  /// Holds per-stage result data in nine optional fields with wire IDs 1 to 9. Field 1 is I32,
  /// fields 2 and 3 are I16, 4 is I32, 5 is Byte, 6 is Bool, and 7 to 9 are I16.
  /// </summary>
  [Serializable]
  public class StageP : TAbstractBase, TBase
  {
    private int _id;
    private short _stageNo;
    private short _rank;
    private int _score;
    /// <summary>
    /// Star is an sbyte, so only values from -128 to 127 fit. Write sends it as the protocol's
    /// one-byte type.
    /// </summary>
    private sbyte _star;
    private bool _isRewarded;
    /// <summary>
    /// The play counters are 16-bit shorts, so each holds at most 32767.
    /// </summary>
    private short _playCount;
    private short _playTime;
    private short _clearCount;
    /// <summary>
    /// Each of the nine flags gates one field in Write and ToString independently. A StageP with
    /// only StageNo set serializes only field 2.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool stageNo;
      public bool rank;
      public bool score;
      public bool star;
      public bool isRewarded;
      public bool playCount;
      public bool playTime;
      public bool clearCount;
    }

    /// <summary>
    /// All nine flags start false.
    /// </summary>
    public StageP() {
    }

    public int Id
    {
      get
      {
        return _id;
      }
      set
      {
        // The setter marks the field set even when the value is zero, for example Id = 0.
        __isset.id = true;
        this._id = value;
      }
    }

    public short StageNo
    {
      get
      {
        return _stageNo;
      }
      set
      {
        __isset.stageNo = true;
        this._stageNo = value;
      }
    }

    public short Rank
    {
      get
      {
        return _rank;
      }
      set
      {
        __isset.rank = true;
        this._rank = value;
      }
    }

    public int Score
    {
      get
      {
        return _score;
      }
      set
      {
        __isset.score = true;
        this._score = value;
      }
    }

    public sbyte Star
    {
      get
      {
        return _star;
      }
      set
      {
        __isset.star = true;
        this._star = value;
      }
    }

    public bool IsRewarded
    {
      get
      {
        return _isRewarded;
      }
      set
      {
        __isset.isRewarded = true;
        this._isRewarded = value;
      }
    }

    public short PlayCount
    {
      get
      {
        return _playCount;
      }
      set
      {
        __isset.playCount = true;
        this._playCount = value;
      }
    }

    public short PlayTime
    {
      get
      {
        return _playTime;
      }
      set
      {
        __isset.playTime = true;
        this._playTime = value;
      }
    }

    public short ClearCount
    {
      get
      {
        return _clearCount;
      }
      set
      {
        __isset.clearCount = true;
        this._clearCount = value;
      }
    }

    /// <summary>
    /// Loops over incoming fields until Stop. Each known ID is kept only when its wire type matches
    /// the type declared for that field, and everything else is skipped. Fields missing from the
    /// stream keep their earlier values and flags on this instance.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I16) {
              StageNo = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I16) {
              Rank = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Score = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            // Star is accepted only when the field arrives as the one-byte type. A wider integer
            // type under ID 5 is skipped, not narrowed.
            if (field.Type == TType.Byte) {
              Star = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            // IsRewarded must arrive as Bool. Any other type under ID 6 is skipped, and the
            // property is left as it was.
            if (field.Type == TType.Bool) {
              IsRewarded = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I16) {
              PlayCount = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I16) {
              PlayTime = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I16) {
              ClearCount = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs beyond 9 are skipped, so records carrying extra fields still read their
          // first nine.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the set fields in ascending ID order, each with the same name, type and ID that Read
    /// expects.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("StageP");
      oprot.WriteStructBegin(struc);
      // The single TField is reused across all nine possible fields.
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.stageNo) {
        field.Name = "stageNo";
        field.Type = TType.I16;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(StageNo);
        oprot.WriteFieldEnd();
      }
      if (__isset.rank) {
        field.Name = "rank";
        field.Type = TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Rank);
        oprot.WriteFieldEnd();
      }
      if (__isset.score) {
        field.Name = "score";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Score);
        oprot.WriteFieldEnd();
      }
      if (__isset.star) {
        field.Name = "star";
        field.Type = TType.Byte;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(Star);
        oprot.WriteFieldEnd();
      }
      // A false IsRewarded is still written whenever its flag is set, because the guard tests the
      // flag, not the value.
      if (__isset.isRewarded) {
        field.Name = "isRewarded";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsRewarded);
        oprot.WriteFieldEnd();
      }
      if (__isset.playCount) {
        field.Name = "playCount";
        field.Type = TType.I16;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(PlayCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.playTime) {
        field.Name = "playTime";
        field.Type = TType.I16;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(PlayTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.clearCount) {
        field.Name = "clearCount";
        field.Type = TType.I16;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(ClearCount);
        oprot.WriteFieldEnd();
      }
      // The stop marker closes the struct so that a reader's field loop ends.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Produces the same flag-gated listing as the other records. For example, with StageNo = 3 and
    /// Score = 1200 set, the result is "StageP(StageNo: 3, Score: 1200)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("StageP(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.stageNo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StageNo: ");
        __sb.Append(StageNo);
      }
      if (__isset.rank) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rank: ");
        __sb.Append(Rank);
      }
      if (__isset.score) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Score: ");
        __sb.Append(Score);
      }
      if (__isset.star) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Star: ");
        __sb.Append(Star);
      }
      // A bool appends as "True" or "False", following .NET formatting.
      if (__isset.isRewarded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsRewarded: ");
        __sb.Append(IsRewarded);
      }
      if (__isset.playCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayCount: ");
        __sb.Append(PlayCount);
      }
      if (__isset.playTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayTime: ");
        __sb.Append(PlayTime);
      }
      if (__isset.clearCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClearCount: ");
        __sb.Append(ClearCount);
      }
      // The closing parenthesis is appended even when no field is set, which gives "StageP()".
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
