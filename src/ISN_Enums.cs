/// <summary>
/// Enums for image sources, in-app product types, device idioms, action and event kinds, swipe
/// directions, and store purchase states. ISN_InterfaceIdiom uses -1 for Undefined, and
/// ISN_SoomlaEvent starts at 1, so 0 names no member.
/// </summary>
public enum ISN_ImageSource { Library = 0, Album = 1, Camera = 2 }

public enum ISN_InAppType { Consumable = 0, NonConsumable = 1 }

public enum ISN_InterfaceIdiom { Phone = 0, Pad = 1, Undefined = -1 }

public enum ISN_SoomlaAction { UPDATE_STATUS = 0, UPDATE_STORY = 1, UPLOAD_IMAGE = 2, GET_CONTACTS = 3, GET_FEED = 4 }

public enum ISN_SoomlaEvent { STARTED = 1, FINISHED = 2, CANCELLED = 3, FAILED = 4 }

public enum ISN_SwipeDirection { Up = 0, Down = 1, Left = 2, Right = 3 }

public enum InAppPurchaseState { Purchased = 0, Failed = 1, Deferred = 2, Restored = 3 }

public enum GooglePurchaseState { PURCHASED = 0, CANCELED = 1, REFUNDED = 2 }
