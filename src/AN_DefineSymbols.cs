/*
 * Yes/no and in-app product kind enums; Yes and Consumable are zero.
 */
using UnityEngine;

public enum AN_Bool { Yes = 0, No = 1 }

public enum AN_InAppType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
