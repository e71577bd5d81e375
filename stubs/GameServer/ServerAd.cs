// Game server stand-in: house ads, the reward for a watched movie ad and the movie-ad log. ad/index
// answers the ads of <dataFolder>/ads.json (an array in the client's AdServer.Data names),
// ad/get_pure_advertisement the first and ad/get_banner_pure_advertisement all of
// <dataFolder>/pure_ads.json (AdServer.PureAdData names); none without the files.
// ad/ad_reward_receive gives the play_count-th entry of <dataFolder>/ad_rewards.json ({mId, mType,
// mCountentNum}, the last one past its end; one gold egg without the file), adds a gold-egg reward to
// the user's present_jewel, a silver-egg one to its egg_spall_count, and answers the reward with the
// user record. ad/movie_ad_log_datas appends {place, state, time} to the user's "movie_logs".
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        const int AdRewardGoldEgg = 2, AdRewardSilverEgg = 3;   // AdServer.eAdRewardType.GOLD_EGG, SILVER_EGG

        void RegisterAd()
        {
            Route("ad/index", r => Success(new Dictionary<string, object> { ["ad_list"] = DataList("ads.json") }));
            Route("ad/get_pure_advertisement", r => Success(new Dictionary<string, object> { ["pure_ad_data"] = DataList("pure_ads.json").FirstOrDefault() ?? "" }));
            Route("ad/get_banner_pure_advertisement", r => Success(new Dictionary<string, object> { ["pure_banner_ad_datas"] = DataList("pure_ads.json") }));
            Route("ad/ad_reward_receive", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                int.TryParse(r.Form.GetValueOrDefault("play_count"), out int playCount);
                var rewards = DataList("ad_rewards.json");
                var reward = rewards.Length == 0
                    ? new JsonObject { ["mType"] = AdRewardGoldEgg, ["mCountentNum"] = 1 }
                    : JsonNode.Parse(rewards[System.Math.Clamp(playCount - 1, 0, rewards.Length - 1)]).AsObject();
                int num = (int?)reward["mCountentNum"] ?? 0;
                reward["mId"] = (int?)reward["mId"] ?? 0;
                reward["mGoldEggCount"] = (int?)reward["mType"] == AdRewardGoldEgg ? num : 0;
                user["present_jewel"] = (int)user["present_jewel"] + (int)reward["mGoldEggCount"];
                if ((int?)reward["mType"] == AdRewardSilverEgg) user["egg_spall_count"] = (int)user["egg_spall_count"] + num;
                SaveUser(r.Uid, user);
                var answer = UserAnswer(user);
                answer["reward_data"] = reward.ToJsonString();
                return answer;
            });
            Route("ad/movie_ad_log_datas", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                if (!(user["movie_logs"] is JsonArray)) user["movie_logs"] = new JsonArray();
                user["movie_logs"].AsArray().Add(new JsonObject { ["place"] = r.Form.GetValueOrDefault("place"), ["state"] = r.Form.GetValueOrDefault("state"), ["time"] = Now() });
                SaveUser(r.Uid, user);
                return Success();
            });
        }

        /// <summary>The entries of a data file holding a JSON array, each as a JSON string; none without the file.</summary>
        string[] DataList(string name)
        {
            string file = DataPath(name);
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray().Select(e => e.ToJsonString()).ToArray() : new string[0];
        }
    }
}
