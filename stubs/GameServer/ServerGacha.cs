// Game server stand-in: the gacha. The courses are the catalogue <dataFolder>/gacha_courses.json:
// {"popup_advertising": bool, "courses": [{"course_id", "course_name", "prefab_name", "info", "free_num",
// "gp_num", "price_gp", "price_gold_egg", "start_date", "end_date",
// "prizes": [{"item_id", "value", "weight", "performance", "win_flag", "item_name", "info"}]}]}
// (no file: no course). Each day a player has free_num free draws and gp_num GP draws per course and
// one advert draw. gacha/get_info lists the courses open now with the player's remaining counts;
// gacha/get_course_items lists a course's prizes; gacha/execute checks the price and the counts,
// charges gold (present gold first) or a count (GP is paid on the device), draws a prize by weight
// and answers the result with the courses and the user record.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        const int GachaFree = 1, GachaGP = 2, GachaGold = 3, GachaAdvertising = 4;

        JsonObject GachaCatalogue()
        {
            string file = DataPath("gacha_courses.json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        }

        static bool GachaCourseOpen(JsonNode course)
        {
            DateTime now = DateTime.Now;
            string start = (string)course["start_date"], end = (string)course["end_date"];
            return (string.IsNullOrEmpty(start) || DateTime.Parse(start, CultureInfo.InvariantCulture) <= now)
                && (string.IsNullOrEmpty(end) || now <= DateTime.Parse(end, CultureInfo.InvariantCulture));
        }

        /// <summary>The player's draw counts of today, reset when the day changes.</summary>
        static JsonObject GachaCounts(JsonObject user)
        {
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            var counts = user["gacha"] as JsonObject;
            if (counts == null || (string)counts["day"] != today)
            {
                counts = new JsonObject { ["day"] = today, ["free"] = new JsonObject(), ["gp"] = new JsonObject(), ["ad"] = 0, ["track"] = counts?["track"]?.GetValue<int>() ?? 0 };
                user["gacha"] = counts;
            }
            return counts;
        }

        static int Used(JsonObject counts, string kind, JsonNode course)
        {
            return counts[kind][course["course_id"].ToString()]?.GetValue<int>() ?? 0;
        }

        /// <summary>The client's GachaTypes.GachaInfo as a JSON string.</summary>
        string GachaInfo(JsonObject catalogue, JsonObject counts)
        {
            var courses = new List<object>();
            foreach (var c in catalogue["courses"] as JsonArray ?? new JsonArray())
            {
                if (!GachaCourseOpen(c)) continue;
                var course = new Dictionary<string, object>
                {
                    ["course_id"] = (int)c["course_id"], ["course_name"] = (string)c["course_name"], ["prefab_name"] = (string)c["prefab_name"],
                    ["info"] = (string)c["info"], ["price_gp"] = (int)c["price_gp"], ["price_gold_egg"] = (int)c["price_gold_egg"],
                    ["free_num"] = Math.Max(0, (int)c["free_num"] - Used(counts, "free", c)),
                    ["gp_rest"] = Math.Max(0, (int)c["gp_num"] - Used(counts, "gp", c)),
                };
                // A course without a period leaves the client's dates unset.
                foreach (string date in new[] { "start_date", "end_date" })
                    if (!string.IsNullOrEmpty((string)c[date])) course[date] = (string)c[date];
                courses.Add(course);
            }
            bool ad = (bool?)catalogue["popup_advertising"] == true && (int)counts["ad"] < 1;
            return JsonSerializer.Serialize(new Dictionary<string, object> { ["bPopupAdvertising"] = ad, ["gachaCourseInfos"] = courses });
        }

        JsonNode OpenCourse(JsonObject catalogue, Request r)
        {
            string id = r.Form.GetValueOrDefault("course_id", "");
            return (catalogue["courses"] as JsonArray ?? new JsonArray()).FirstOrDefault(c => c["course_id"].ToString() == id && GachaCourseOpen(c));
        }

        void RegisterGacha()
        {
            Route("gacha/get_info", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                return Success(new Dictionary<string, object> { ["gacha_info"] = GachaInfo(GachaCatalogue(), GachaCounts(user)) });
            });
            Route("gacha/get_course_items", r =>
            {
                if (LoadUser(r.Uid) == null) return Fail("unknown user");
                var course = OpenCourse(GachaCatalogue(), r);
                if (course == null) return Fail("unknown course");
                var items = (course["prizes"] as JsonArray ?? new JsonArray()).Select(p =>
                    JsonSerializer.Serialize(new Dictionary<string, object> { ["item_name"] = (string)p["item_name"], ["info"] = (string)p["info"] })).ToArray();
                return Success(new Dictionary<string, object> { ["course_items"] = items });
            });
            Route("gacha/execute", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                var catalogue = GachaCatalogue();
                var course = OpenCourse(catalogue, r);
                if (course == null) return Fail("unknown course");
                var prizes = (course["prizes"] as JsonArray ?? new JsonArray()).ToList();
                int total = prizes.Sum(p => (int)p["weight"]);
                if (total <= 0) return Fail("no prize");
                var counts = GachaCounts(user);
                string id = course["course_id"].ToString();
                int.TryParse(r.Form.GetValueOrDefault("price_type", ""), out int priceType);
                int.TryParse(r.Form.GetValueOrDefault("price_value", ""), out int priceValue);
                switch (priceType)
                {
                    case GachaFree:
                        if (Used(counts, "free", course) >= (int)course["free_num"]) return Fail("no free draw left");
                        counts["free"][id] = Used(counts, "free", course) + 1;
                        break;
                    case GachaGP:
                        if (priceValue != (int)course["price_gp"]) return Fail("wrong price");
                        if (Used(counts, "gp", course) >= (int)course["gp_num"]) return Fail("no GP draw left");
                        counts["gp"][id] = Used(counts, "gp", course) + 1;
                        break;
                    case GachaGold:
                        int price = (int)course["price_gold_egg"];
                        if (priceValue != price || price <= 0) return Fail("wrong price");
                        if (!PayGold(user, price)) return Fail("not enough gold");
                        break;
                    case GachaAdvertising:
                        if ((bool?)catalogue["popup_advertising"] != true || (int)counts["ad"] >= 1) return Fail("no advert draw left");
                        counts["ad"] = (int)counts["ad"] + 1;
                        break;
                    default:
                        return Fail("unknown price type");
                }
                int roll = Random.Shared.Next(total);
                var prize = prizes.First(p => (roll -= (int)p["weight"]) < 0);
                int track = (int)counts["track"] + 1;
                counts["track"] = track;
                SaveUser(r.Uid, user);
                var answer = UserAnswer(user);
                answer["gacha_info"] = GachaInfo(catalogue, counts);
                answer["gacha_result"] = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["track_number"] = track.ToString(),
                    ["items"] = new[] { new Dictionary<string, object> { ["item_id"] = (int)prize["item_id"], ["value"] = (int)prize["value"] } },
                    ["performance"] = (int)prize["performance"],
                    ["win_flag"] = (int)prize["win_flag"],
                });
                return answer;
            });
        }
    }
}
