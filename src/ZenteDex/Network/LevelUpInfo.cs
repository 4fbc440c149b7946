/*
 * Carries level and exp with a Reward, a UserMoney, and lists of added collect field objects and
 * popup promotions.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class LevelUpInfo
    {
        public Int32 level;
        public Int32 exp;
        public Reward reward;
        public UserMoney userMoney;
        public List<UserFieldObject> addedCollectFieldObjects;
        public List<UserPopupPromotion> userPopupPromotions;
    }
}
