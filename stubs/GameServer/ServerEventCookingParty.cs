// Game server stand-in: the cooking-party event. The event's title, description and reward ladder are
// the "title", "description" and "rewards" ({need_point, content_type, content_id, content_num,
// gacha_course, title, description}) of its entry in <dataFolder>/events.json. The player's total is
// the user's "event_points" (raised by AddEventPoint), the claimed steps its "event_claimed".
// event/cooking_party/get_data answers the total and the ladder (each step a JSON string in the
// client's RewardData names); event/cooking_party/get_reward_present moves every reached, unclaimed
// step with a content into the user's presents.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        void RegisterEventCookingParty()
        {
            Route("event/cooking_party/get_data", r =>
            {
                var user = LoadUser(r.Uid);
                var ev = FindEvent(r);
                if (user == null || ev == null) return Fail(user == null ? "unknown user" : "unknown event");
                string id = r.Form["event_id"];
                var claimed = Claimed(user, id);
                var rewards = (ev["rewards"] as JsonArray ?? new JsonArray()).Select((s, i) => new JsonObject
                {
                    ["mNeedPoint"] = (long)s["need_point"],
                    ["mContentType"] = (int?)s["content_type"] ?? 0,
                    ["mContentId"] = (int?)s["content_id"] ?? 0,
                    ["mContentNum"] = (int?)s["content_num"] ?? 0,
                    ["mGachaCourse"] = (int?)s["gacha_course"] ?? 0,
                    ["mTitle"] = (string)s["title"] ?? "",
                    ["mDescription"] = (string)s["description"] ?? "",
                    ["mIsCanRecieve"] = !claimed.Contains(i),
                }.ToJsonString()).ToArray();
                return Success(new Dictionary<string, object>
                {
                    ["total_point"] = EventPoint(user, id),
                    ["title"] = (string)ev["title"] ?? "",
                    ["description"] = (string)ev["description"] ?? "",
                    ["reward_list"] = rewards,
                });
            });
            Route("event/cooking_party/get_reward_present", r =>
            {
                var user = LoadUser(r.Uid);
                var ev = FindEvent(r);
                if (user == null || ev == null) return Fail(user == null ? "unknown user" : "unknown event");
                string id = r.Form["event_id"];
                long point = EventPoint(user, id);
                var claimed = Claimed(user, id);
                if (!(user["presents"] is JsonArray)) user["presents"] = new JsonArray();
                var presents = user["presents"].AsArray();
                int nextId = presents.Select(p => (int)p["mId"]).DefaultIfEmpty(0).Max() + 1;
                var steps = ev["rewards"] as JsonArray ?? new JsonArray();
                for (int i = 0; i < steps.Count; i++)
                {
                    var s = steps[i];
                    if (claimed.Contains(i) || (int?)s["content_type"] is null or 0 || (long)s["need_point"] > point) continue;
                    claimed.Add(i);
                    presents.Add(NewPresent(nextId, nextId, (string)s["title"] ?? "", (int)s["content_type"], (int?)s["content_id"] ?? 0, (int?)s["content_num"] ?? 0, (string)s["title"] ?? "", false));
                    nextId++;
                }
                Child(user, "event_claimed")[id] = new JsonArray(claimed.Select(c => (JsonNode)c).ToArray());
                SaveUser(r.Uid, user);
                return Success();
            });
        }

        /// <summary>Adds event points to a user's total for that event (what cooking during the event earns).</summary>
        public void AddEventPoint(string uid, int eventId, long point)
        {
            lock (gate)
            {
                var user = LoadUser(uid);
                Child(user, "event_points")[eventId.ToString()] = EventPoint(user, eventId.ToString()) + point;
                SaveUser(uid, user);
            }
        }

        JsonObject FindEvent(Request r)
        {
            string file = DataPath("events.json");
            if (!File.Exists(file) || !r.Form.TryGetValue("event_id", out var id)) return null;
            return JsonNode.Parse(File.ReadAllText(file)).AsArray().Select(e => e.AsObject()).FirstOrDefault(e => ((int)e["id"]).ToString() == id);
        }

        static JsonObject Child(JsonObject o, string key)
        {
            if (!(o[key] is JsonObject)) o[key] = new JsonObject();
            return o[key].AsObject();
        }

        static long EventPoint(JsonObject user, string id) { return (long?)user["event_points"]?[id] ?? 0; }

        static List<int> Claimed(JsonObject user, string id)
        {
            return (user["event_claimed"]?[id] as JsonArray ?? new JsonArray()).Select(c => (int)c).ToList();
        }
    }
}
