// Game server stand-in: achievement rewards and the egg-shell exchange.
// achievement/clear_achievement records the claim of an achievement once (a second claim of the same
// achievement is refused) and gives the reward of its reward id (the catalogue
// <dataFolder>/achievement_rewards.json, {"reward id": n}): a gold-egg reward (reward_type 6) credits n
// gold to the free gold; a GP reward (4) and an item reward (5) go to the present box as n GP, or as
// the item with id n, since GP and items are kept on the device.
// present/silver_egg_exchange trades a full set of egg shells (egg_spall_count >= egg_spall_max) for
// one free gold egg. Both answer the new user record.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        const int RewardTypeGP = 4, RewardTypeItem = 5, RewardTypeGoldEgg = 6;
        const int PresentGP = 1, PresentItem = 4;

        void RegisterAchievement()
        {
            Route("achievement/clear_achievement", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                int achievementId, rewardType;
                if (!int.TryParse(r.Form.GetValueOrDefault("achievement_id", ""), out achievementId)
                    || !int.TryParse(r.Form.GetValueOrDefault("reward_type", ""), out rewardType)) return Fail("bad request");
                var claimed = user["claimed_achievements"] as JsonArray ?? new JsonArray();
                foreach (var done in claimed) if ((int)done == achievementId) return Fail("already claimed");
                if (rewardType == RewardTypeGoldEgg || rewardType == RewardTypeGP || rewardType == RewardTypeItem)
                {
                    string file = DataPath("achievement_rewards.json");
                    var rewards = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
                    string rewardId = r.Form.GetValueOrDefault("reward_data", "");
                    if (!rewards.ContainsKey(rewardId)) return Fail("unknown reward");
                    int n = (int)rewards[rewardId];
                    if (rewardType == RewardTypeGoldEgg) user["present_jewel"] = (int)user["present_jewel"] + n;
                    else if (rewardType == RewardTypeGP) AddPresent(user, 0, "Achievement", PresentGP, 0, n, "Achievement reward", false);
                    else AddPresent(user, 0, "Achievement", PresentItem, n, 1, "Achievement reward", false);
                }
                claimed.Add(achievementId);
                user["claimed_achievements"] = claimed.DeepClone();
                SaveUser(r.Uid, user);
                return UserAnswer(user);
            });
            Route("present/silver_egg_exchange", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                int count = (int)user["egg_spall_count"], max = (int)user["egg_spall_max"];
                if (count < max) return Fail("not enough egg shells");
                user["egg_spall_count"] = count - max;
                user["present_jewel"] = (int)user["present_jewel"] + 1;
                SaveUser(r.Uid, user);
                var answer = UserAnswer(user);
                answer["gold_egg_count"] = 1;
                return answer;
            });
        }
    }
}
