/// <summary>
/// Enums for leaderboard collection and time span, invite responses, match send modes and types,
/// photo sizes, player connection, and turn-based match and participant states. The numbering is
/// explicit and not always ascending by declaration order: GLOBAL is 1 while FRIENDS is 0, and
/// ALL_TIME is 2 above WEEK and TODAY.
/// </summary>
public enum GK_CollectionType { GLOBAL = 1, FRIENDS = 0 }

public enum GK_InviteRecipientResponse { Accepted = 0, Declined = 1, Failed = 2, Incompatible = 3, UnableToConnect = 4, NoAnswer = 5 }

public enum GK_MatchSendDataMode { RELIABLE = 0, UNRELIABLE = 1 }

public enum GK_MatchType { TurnBased = 0, RealTime = 1 }

public enum GK_PhotoSize { GKPhotoSizeSmall = 0, GKPhotoSizeNormal = 1 }

public enum GK_PlayerConnectionState { Unknown = 0, Connected = 1, Disconnected = 2 }

public enum GK_TimeSpan { ALL_TIME = 2, WEEK = 1, TODAY = 0 }

public enum GK_TurnBasedMatchStatus { Unknown = 0, Open = 1, Ended = 2, Matching = 3 }

public enum GK_TurnBasedParticipantStatus { Unknown = 0, Invited = 1, Declined = 2, Matching = 3, Active = 4, Done = 5 }
