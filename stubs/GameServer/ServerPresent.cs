// Game server stand-in: receiving presents. present/receive (uid, id, type) takes one present out of
// the user's "presents": PRESENT the row whose mId is id, LOGIN_PRESENT the first login bonus,
// SNS_PRESENT the share bonus (one free gold GP, made on the spot). Gold GP and silver eggs are added
// on the server; the answer carries the present ("present_data", a JSON string in the client's
// PresentServer.Data names) and the user record. GivePresent puts a present in a user's list.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Present.eType values the server keeps itself.
        const int PresentGoldGp = 2, PresentSilverEgg = 3;

        void RegisterPresent()
        {
            Route("present/receive", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                var list = user["presents"] as JsonArray ?? new JsonArray();
                string type = r.Form.TryGetValue("type", out var t) ? t : "";
                JsonObject present;
                if (type == "SNS_PRESENT")
                    present = NewPresent(0, 0, "Share bonus", PresentGoldGp, 0, 1, "Share bonus", false);
                else
                {
                    int.TryParse(r.Form.TryGetValue("id", out var id) ? id : "", out int rowId);
                    present = list.Select(p => p.AsObject()).FirstOrDefault(p => type == "LOGIN_PRESENT" ? (bool?)p["login"] == true : (int)p["mId"] == rowId);
                    if (present == null) return Fail("no such present");
                    list.Remove(present);
                }
                return Received(r.Uid, user, present);
            });
        }

        /// <summary>The present given to the user: its amounts of gold GP and silver eggs are added here, then the answer.</summary>
        Dictionary<string, object> Received(string uid, JsonObject user, JsonObject present)
        {
            int num = (int)present["mContent_num"];
            if ((int)present["mContent_type"] == PresentGoldGp) user["present_jewel"] = (int)user["present_jewel"] + num;
            if ((int)present["mContent_type"] == PresentSilverEgg) user["egg_spall_count"] = (int)user["egg_spall_count"] + num;
            SaveUser(uid, user);
            present["mStatus"] = true;
            var answer = UserAnswer(user);
            answer["present_data"] = present.ToJsonString();
            return answer;
        }

        static JsonObject NewPresent(int id, int presentId, string title, int type, int contentId, int num, string desc, bool login)
        {
            return new JsonObject
            {
                ["mId"] = id, ["mPresent_id"] = presentId, ["mTitle"] = title, ["mDelete_date"] = "", ["mStatus"] = false,
                ["mContent_type"] = type, ["mContent_id"] = contentId, ["mContent_num"] = num, ["mDesc"] = desc, ["login"] = login,
            };
        }

        /// <summary>Adds an unreceived present to the user's list (type: the client's Present.eType); returns its mId.</summary>
        public int GivePresent(string uid, int presentId, int type, int contentId, int num, string desc, bool login = false)
        {
            lock (gate)
            {
                var user = LoadUser(uid);
                int id = AddPresent(user, presentId, desc, type, contentId, num, desc, login);
                SaveUser(uid, user);
                return id;
            }
        }

        /// <summary>Adds a present to the user's record under the next free mId; returns that id.</summary>
        static int AddPresent(JsonObject user, int presentId, string title, int type, int contentId, int num, string desc, bool login)
        {
            var list = user["presents"] as JsonArray;
            if (list == null) user["presents"] = list = new JsonArray();
            int id = list.Select(p => (int)p["mId"]).DefaultIfEmpty(0).Max() + 1;
            list.Add(NewPresent(id, presentId, title, type, contentId, num, desc, login));
            return id;
        }
    }
}
