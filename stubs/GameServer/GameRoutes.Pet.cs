// The game server's stand-in: pets. A treat put out draws the pet its PetFoodType row names;
// the caught pet is kept (or taken along), fed, evolved and sent away (its gift mailed); pets stay in the player's record.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const int PetTreat = 19001, PetNest = 19101;

        /// <summary>The pets, the equipped pet's uid, the taming timer's constants; a new player's treats and pet nest.</summary>
        [LoginPart]
        void PetLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            if (!record.PetGiven)
            {
                record.PetGiven = true;
                AddStack(record, PetTreat, 3);
                long id = record.NewObjectId();
                record.FieldObjects[id] = new JsonObject { ["id"] = id, ["itemId"] = PetNest, ["zoneSeq"] = 1, ["parentId"] = 0, ["posX"] = 6, ["posY"] = 6, ["isFlip"] = false };
                login["userInfo"]["stackItemInventory"] = record.UserInfo()["stackItemInventory"].DeepClone();
                login["userFieldData"] = record.FieldData();
            }
            JsonObject pets = new JsonObject();
            foreach (KeyValuePair<long, JsonObject> pair in record.Pets)
            {
                pets[pair.Key.ToString()] = pair.Value.DeepClone();
                if (Bool(pair.Value, "isEquip"))
                {
                    login["userInfo"]["equippedPetUid"] = pair.Key;
                }
            }
            login["userInfo"]["userPetInfo"] = pets;
            JsonObject constants = login["gmAdminCode"] as JsonObject ?? new JsonObject();
            constants["PET_HIT_COUNTDOWN"] = 10;
            constants["PET_START_RANDOM_EAT_FOOD_ANI_TIME"] = 2;
            constants["PET_END_RANDOM_EAT_FOOD_ANI_TIME"] = 3;
            constants["PET_GF_POINT_DECREASE_TIME"] = 3600;
            constants["PET_GF_POINT_DECREASE_POINT"] = 10;
            login["gmAdminCode"] = constants;
        }

        static JsonObject PetStacks(PlayerRecord record, params int[] itemIds)
        {
            JsonObject updated = new JsonObject();
            JsonArray removed = new JsonArray();
            foreach (int itemId in itemIds)
            {
                if (record.StackItems.ContainsKey(itemId)) updated[itemId.ToString()] = record.StackItem(itemId); else removed.Add(itemId);
            }
            return new JsonObject { ["added"] = new JsonObject(), ["updated"] = updated, ["removed"] = removed };
        }

        static object FindPet(PlayerRecord record, JsonObject body, out JsonObject pet)
        {
            if (!record.Pets.TryGetValue(Long(body, "petUid"), out pet))
            {
                return Reply.Error(GameServer.BadRequest, "NOT_FOUND_PET");
            }
            return null;
        }

        [Route("pet/putfood")]
        object PetPutFood(PlayerRecord record, JsonObject body)
        {
            int foodItemId = Int(body, "foodItemId");
            if (record.StackItems.GetValueOrDefault(foodItemId) <= 0)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            AddStack(record, foodItemId, -1);
            int preset = (int)Data("ItemData", "ItemId", foodItemId, "UseAloneValue");
            string list = DataText("PetFoodType", "PetFoodPresetId", preset, "PetSpawnPetIdList") ?? "1";
            int petId = int.Parse(list.Split('|')[0]);
            int grade = (int)Data("PetData", "PetId", petId, "PetGrade");
            return new JsonObject
            {
                ["foodItemId"] = foodItemId, ["grade"] = grade, ["petId"] = petId, ["buffId"] = PetTreat, ["isSuccess"] = true,
                ["stackItemInventory"] = PetStacks(record, foodItemId),
            };
        }

        [Route("pet/catch")]
        JsonObject PetCatch(PlayerRecord record, JsonObject body)
        {
            long uid = record.NewObjectId();
            long now = GameServer.NowMilliseconds();
            JsonObject pet = new JsonObject
            {
                ["petUid"] = uid, ["petId"] = Int(body, "petId"), ["petExp"] = 0, ["evolutionStep"] = 1, ["petGFPoint"] = 0, ["buffId"] = Int(body, "buffId"),
                ["petName"] = string.Empty, ["defaultActExpireTime"] = now, ["foodExpireTime"] = now, ["evStepAtExplore"] = 1, ["gfPointCheckTime"] = now,
                ["isEquip"] = false, ["isTemp"] = true, ["isLocked"] = false,
            };
            record.Pets[uid] = pet;
            return new JsonObject { ["tempUserPetInfo"] = pet.DeepClone() };
        }

        /// <summary>Keeps a pet in the house or takes it along; taking one along leaves the one equipped before in the house.</summary>
        object PetPlace(PlayerRecord record, JsonObject body)
        {
            JsonObject pet;
            object error = FindPet(record, body, out pet);
            if (error != null) return error;
            JsonObject changed = new JsonObject();
            bool equip = Bool(body, "isEquip");
            if (equip)
            {
                foreach (KeyValuePair<long, JsonObject> other in record.Pets)
                {
                    if (other.Value != pet && Bool(other.Value, "isEquip"))
                    {
                        other.Value["isEquip"] = false;
                        changed[other.Key.ToString()] = other.Value.DeepClone();
                    }
                }
            }
            pet["isEquip"] = equip;
            pet["isTemp"] = false;
            changed[Long(body, "petUid").ToString()] = pet.DeepClone();
            return new JsonObject { ["changedUserPetInfoMap"] = changed };
        }

        [Route("pet/keep")]
        object PetKeep(PlayerRecord record, JsonObject body) { return PetPlace(record, body); }

        [Route("pet/equip")]
        object PetEquip(PlayerRecord record, JsonObject body) { return PetPlace(record, body); }

        /// <summary>Feeding adds the food's PetEatAddExp and PetEatAddGFPoint.</summary>
        [Route("pet/giveFood")]
        object PetGiveFood(PlayerRecord record, JsonObject body)
        {
            JsonObject pet;
            object error = FindPet(record, body, out pet);
            if (error != null) return error;
            int foodItemId = Int(body, "foodItemId");
            if (record.StackItems.GetValueOrDefault(foodItemId) <= 0)
            {
                return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
            }
            AddStack(record, foodItemId, -1);
            int preset = (int)Data("ItemData", "ItemId", foodItemId, "UseAloneValue");
            pet["petExp"] = Int(pet, "petExp") + (int)Data("PetFoodType", "PetFoodPresetId", preset, "PetEatAddExp");
            pet["petGFPoint"] = Int(pet, "petGFPoint") + (int)Data("PetFoodType", "PetFoodPresetId", preset, "PetEatAddGFPoint");
            pet["foodItemId"] = foodItemId;
            pet["foodExpireTime"] = GameServer.NowMilliseconds() + 1000 * Data("PetFoodType", "PetFoodPresetId", preset, "PetEatCoolTime");
            return new JsonObject { ["foodItemId"] = foodItemId, ["changedUserPetInfo"] = pet.DeepClone(), ["stackItemInventory"] = PetStacks(record, foodItemId) };
        }

        /// <summary>Evolving takes the PetEvolutionInfo row's materials for the step (the row of the pet's grade) and starts the next step at 0 exp.</summary>
        [Route("pet/evolve")]
        object PetEvolve(PlayerRecord record, JsonObject body)
        {
            JsonObject pet;
            object error = FindPet(record, body, out pet);
            if (error != null) return error;
            int step = Int(pet, "evolutionStep");
            int grade = (int)Data("PetData", "PetId", Int(pet, "petId"), "PetGrade");
            string prefix = "PetEv" + step + "To" + (step + 1);
            string[] ids = (DataText("PetEvolutionInfo", "PetGrade", grade, prefix + "ItemIdList") ?? string.Empty).Split('|', System.StringSplitOptions.RemoveEmptyEntries);
            string[] counts = (DataText("PetEvolutionInfo", "PetGrade", grade, prefix + "ItemValueList") ?? string.Empty).Split('|', System.StringSplitOptions.RemoveEmptyEntries);
            List<int> items = new List<int>();
            for (int i = 0; i < ids.Length; i++)
            {
                int itemId = int.Parse(ids[i]), count = i < counts.Length ? int.Parse(counts[i]) : 1;
                if (record.StackItems.GetValueOrDefault(itemId) < count)
                {
                    return Reply.Error(NotEnoughItem, "NOT_ENOUGH_ITEM");
                }
                items.Add(itemId);
            }
            for (int i = 0; i < items.Count; i++)
            {
                AddStack(record, items[i], -(i < counts.Length ? int.Parse(counts[i]) : 1));
            }
            pet["evolutionStep"] = Int(body, "nextEvId");
            pet["petExp"] = 0;
            return new JsonObject { ["stackItemInventory"] = PetStacks(record, items.ToArray()), ["changedUserPetInfo"] = pet.DeepClone(), ["userMoney"] = record.Money() };
        }

        /// <summary>Sending a pet away removes it; the PetData row's reward items come as a mail to the post box (Pet_Mail_Noti).</summary>
        [Route("pet/release")]
        object PetRelease(PlayerRecord record, JsonObject body)
        {
            JsonObject pet;
            object error = FindPet(record, body, out pet);
            if (error != null) return error;
            record.Pets.Remove(Long(body, "petUid"));
            int petId = Int(pet, "petId");
            JsonObject rewards = new JsonObject();
            string[] ids = (DataText("PetData", "PetId", petId, "PetRewItemIdList") ?? string.Empty).Split('|', System.StringSplitOptions.RemoveEmptyEntries);
            string[] counts = (DataText("PetData", "PetId", petId, "PetRewItemValueList") ?? string.Empty).Split('|', System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < ids.Length; i++)
            {
                int count = i < counts.Length ? int.Parse(counts[i]) : 1;
                SendMail(record.PlayerId, "Pet", "A gift from " + DataText("PetData", "PetId", petId, "PetName_Eng") + ".", int.Parse(ids[i]), count);
                rewards[ids[i]] = count;
            }
            return new JsonObject { ["removedPetUid"] = Long(body, "petUid"), ["removedPetId"] = petId, ["defaultRewardItemMap"] = rewards, ["rewardRareItemMap"] = new JsonObject() };
        }
    }
}
