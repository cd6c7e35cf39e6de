using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace com.eldaza.ph.gen
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class UserP : TAbstractBase, TBase
  {
    private int _id;
    private long _socialPlatformId;
    private short _tutorialStep;
    private short _episodeOpenStep;
    private short _stageStep;
    private short _dailyVisitCount;
    private int _lastDailyRewardTime;
    private int _lastLoginTime;
    private int _language;
    private int _vip1LeftTime;
    private int _vip30LeftTime;
    private sbyte _bgmOn;
    private sbyte _efmOn;
    private sbyte _introPlayed;
    private sbyte _receivedMobileReward;
    private sbyte _enableInviteReward;
    private sbyte _enableCrystalGift;
    private bool _isReview;
    private bool _isLike;
    private bool _isFreeCrystal;
    private string _country;

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool id;
      public bool socialPlatformId;
      public bool tutorialStep;
      public bool episodeOpenStep;
      public bool stageStep;
      public bool dailyVisitCount;
      public bool lastDailyRewardTime;
      public bool lastLoginTime;
      public bool language;
      public bool vip1LeftTime;
      public bool vip30LeftTime;
      public bool bgmOn;
      public bool efmOn;
      public bool introPlayed;
      public bool receivedMobileReward;
      public bool enableInviteReward;
      public bool enableCrystalGift;
      public bool isReview;
      public bool isLike;
      public bool isFreeCrystal;
      public bool country;
    }

    public UserP() {
    }

    public int Id {
      get {
        return _id;
      }
      set {
        __isset.id = true;
        this._id = value;
      }
    }

    public long SocialPlatformId {
      get {
        return _socialPlatformId;
      }
      set {
        __isset.socialPlatformId = true;
        this._socialPlatformId = value;
      }
    }

    public short TutorialStep {
      get {
        return _tutorialStep;
      }
      set {
        __isset.tutorialStep = true;
        this._tutorialStep = value;
      }
    }

    public short EpisodeOpenStep {
      get {
        return _episodeOpenStep;
      }
      set {
        __isset.episodeOpenStep = true;
        this._episodeOpenStep = value;
      }
    }

    public short StageStep {
      get {
        return _stageStep;
      }
      set {
        __isset.stageStep = true;
        this._stageStep = value;
      }
    }

    public short DailyVisitCount {
      get {
        return _dailyVisitCount;
      }
      set {
        __isset.dailyVisitCount = true;
        this._dailyVisitCount = value;
      }
    }

    public int LastDailyRewardTime {
      get {
        return _lastDailyRewardTime;
      }
      set {
        __isset.lastDailyRewardTime = true;
        this._lastDailyRewardTime = value;
      }
    }

    public int LastLoginTime {
      get {
        return _lastLoginTime;
      }
      set {
        __isset.lastLoginTime = true;
        this._lastLoginTime = value;
      }
    }

    public int Language {
      get {
        return _language;
      }
      set {
        __isset.language = true;
        this._language = value;
      }
    }

    public int Vip1LeftTime {
      get {
        return _vip1LeftTime;
      }
      set {
        __isset.vip1LeftTime = true;
        this._vip1LeftTime = value;
      }
    }

    public int Vip30LeftTime {
      get {
        return _vip30LeftTime;
      }
      set {
        __isset.vip30LeftTime = true;
        this._vip30LeftTime = value;
      }
    }

    public sbyte BgmOn {
      get {
        return _bgmOn;
      }
      set {
        __isset.bgmOn = true;
        this._bgmOn = value;
      }
    }

    public sbyte EfmOn {
      get {
        return _efmOn;
      }
      set {
        __isset.efmOn = true;
        this._efmOn = value;
      }
    }

    public sbyte IntroPlayed {
      get {
        return _introPlayed;
      }
      set {
        __isset.introPlayed = true;
        this._introPlayed = value;
      }
    }

    public sbyte ReceivedMobileReward {
      get {
        return _receivedMobileReward;
      }
      set {
        __isset.receivedMobileReward = true;
        this._receivedMobileReward = value;
      }
    }

    public sbyte EnableInviteReward {
      get {
        return _enableInviteReward;
      }
      set {
        __isset.enableInviteReward = true;
        this._enableInviteReward = value;
      }
    }

    public sbyte EnableCrystalGift {
      get {
        return _enableCrystalGift;
      }
      set {
        __isset.enableCrystalGift = true;
        this._enableCrystalGift = value;
      }
    }

    public bool IsReview {
      get {
        return _isReview;
      }
      set {
        __isset.isReview = true;
        this._isReview = value;
      }
    }

    public bool IsLike {
      get {
        return _isLike;
      }
      set {
        __isset.isLike = true;
        this._isLike = value;
      }
    }

    public bool IsFreeCrystal {
      get {
        return _isFreeCrystal;
      }
      set {
        __isset.isFreeCrystal = true;
        this._isFreeCrystal = value;
      }
    }

    public string Country {
      get {
        return _country;
      }
      set {
        __isset.country = true;
        this._country = value;
      }
    }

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
            if (field.Type == TType.I64) {
              SocialPlatformId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I16) {
              TutorialStep = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I16) {
              EpisodeOpenStep = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I16) {
              StageStep = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I16) {
              DailyVisitCount = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              LastDailyRewardTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              LastLoginTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              Language = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              Vip1LeftTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              Vip30LeftTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Byte) {
              BgmOn = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Byte) {
              EfmOn = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Byte) {
              IntroPlayed = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Byte) {
              ReceivedMobileReward = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Byte) {
              EnableInviteReward = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.Byte) {
              EnableCrystalGift = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Bool) {
              IsReview = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.Bool) {
              IsLike = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Bool) {
              IsFreeCrystal = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.String) {
              Country = iprot.ReadString();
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
      TStruct struc = new TStruct("UserP");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.socialPlatformId) {
        field.Name = "socialPlatformId";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(SocialPlatformId);
        oprot.WriteFieldEnd();
      }
      if (__isset.tutorialStep) {
        field.Name = "tutorialStep";
        field.Type = TType.I16;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(TutorialStep);
        oprot.WriteFieldEnd();
      }
      if (__isset.episodeOpenStep) {
        field.Name = "episodeOpenStep";
        field.Type = TType.I16;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(EpisodeOpenStep);
        oprot.WriteFieldEnd();
      }
      if (__isset.stageStep) {
        field.Name = "stageStep";
        field.Type = TType.I16;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(StageStep);
        oprot.WriteFieldEnd();
      }
      if (__isset.dailyVisitCount) {
        field.Name = "dailyVisitCount";
        field.Type = TType.I16;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(DailyVisitCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.lastDailyRewardTime) {
        field.Name = "lastDailyRewardTime";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LastDailyRewardTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.lastLoginTime) {
        field.Name = "lastLoginTime";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LastLoginTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.language) {
        field.Name = "language";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Language);
        oprot.WriteFieldEnd();
      }
      if (__isset.vip1LeftTime) {
        field.Name = "vip1LeftTime";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Vip1LeftTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.vip30LeftTime) {
        field.Name = "vip30LeftTime";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Vip30LeftTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.bgmOn) {
        field.Name = "bgmOn";
        field.Type = TType.Byte;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(BgmOn);
        oprot.WriteFieldEnd();
      }
      if (__isset.efmOn) {
        field.Name = "efmOn";
        field.Type = TType.Byte;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(EfmOn);
        oprot.WriteFieldEnd();
      }
      if (__isset.introPlayed) {
        field.Name = "introPlayed";
        field.Type = TType.Byte;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(IntroPlayed);
        oprot.WriteFieldEnd();
      }
      if (__isset.receivedMobileReward) {
        field.Name = "receivedMobileReward";
        field.Type = TType.Byte;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(ReceivedMobileReward);
        oprot.WriteFieldEnd();
      }
      if (__isset.enableInviteReward) {
        field.Name = "enableInviteReward";
        field.Type = TType.Byte;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(EnableInviteReward);
        oprot.WriteFieldEnd();
      }
      if (__isset.enableCrystalGift) {
        field.Name = "enableCrystalGift";
        field.Type = TType.Byte;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(EnableCrystalGift);
        oprot.WriteFieldEnd();
      }
      if (__isset.isReview) {
        field.Name = "isReview";
        field.Type = TType.Bool;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsReview);
        oprot.WriteFieldEnd();
      }
      if (__isset.isLike) {
        field.Name = "isLike";
        field.Type = TType.Bool;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsLike);
        oprot.WriteFieldEnd();
      }
      if (__isset.isFreeCrystal) {
        field.Name = "isFreeCrystal";
        field.Type = TType.Bool;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsFreeCrystal);
        oprot.WriteFieldEnd();
      }
      if (Country != null && __isset.country) {
        field.Name = "country";
        field.Type = TType.String;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Country);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("UserP(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.socialPlatformId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SocialPlatformId: ");
        __sb.Append(SocialPlatformId);
      }
      if (__isset.tutorialStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TutorialStep: ");
        __sb.Append(TutorialStep);
      }
      if (__isset.episodeOpenStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EpisodeOpenStep: ");
        __sb.Append(EpisodeOpenStep);
      }
      if (__isset.stageStep) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StageStep: ");
        __sb.Append(StageStep);
      }
      if (__isset.dailyVisitCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DailyVisitCount: ");
        __sb.Append(DailyVisitCount);
      }
      if (__isset.lastDailyRewardTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastDailyRewardTime: ");
        __sb.Append(LastDailyRewardTime);
      }
      if (__isset.lastLoginTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastLoginTime: ");
        __sb.Append(LastLoginTime);
      }
      if (__isset.language) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Language: ");
        __sb.Append(Language);
      }
      if (__isset.vip1LeftTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Vip1LeftTime: ");
        __sb.Append(Vip1LeftTime);
      }
      if (__isset.vip30LeftTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Vip30LeftTime: ");
        __sb.Append(Vip30LeftTime);
      }
      if (__isset.bgmOn) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BgmOn: ");
        __sb.Append(BgmOn);
      }
      if (__isset.efmOn) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EfmOn: ");
        __sb.Append(EfmOn);
      }
      if (__isset.introPlayed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IntroPlayed: ");
        __sb.Append(IntroPlayed);
      }
      if (__isset.receivedMobileReward) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReceivedMobileReward: ");
        __sb.Append(ReceivedMobileReward);
      }
      if (__isset.enableInviteReward) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EnableInviteReward: ");
        __sb.Append(EnableInviteReward);
      }
      if (__isset.enableCrystalGift) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EnableCrystalGift: ");
        __sb.Append(EnableCrystalGift);
      }
      if (__isset.isReview) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsReview: ");
        __sb.Append(IsReview);
      }
      if (__isset.isLike) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsLike: ");
        __sb.Append(IsLike);
      }
      if (__isset.isFreeCrystal) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsFreeCrystal: ");
        __sb.Append(IsFreeCrystal);
      }
      if (Country != null && __isset.country) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Country: ");
        __sb.Append(Country);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
