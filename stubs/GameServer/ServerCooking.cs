// Game server stand-in: cooking. cooking/send_log takes the client's pending cooking log ("user_log":
// {"user_logs": "[\"{...mEggSpall...}\", ...]"}, as UserLogs writes it), adds the logged egg shells to
// the user, turns every full set of egg_spall_max shells into a gold egg (added to present_jewel),
// and answers with the user record, the shells added and the gold eggs made.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        void RegisterCooking()
        {
            Route("cooking/send_log", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                int added = 0;
                if (r.Form.TryGetValue("user_log", out var log) && !string.IsNullOrEmpty(log))
                {
                    var logs = JsonNode.Parse(log)?["user_logs"];
                    if (logs == null) return Fail("bad user_log");
                    foreach (var entry in JsonNode.Parse((string)logs).AsArray())
                        added += (int)JsonNode.Parse((string)entry)["mEggSpall"];
                }
                int max = (int)user["egg_spall_max"];
                int total = (int)user["egg_spall_count"] + added;
                int gold = max > 0 ? total / max : 0;
                user["egg_spall_count"] = max > 0 ? total % max : total;
                user["present_jewel"] = (int)user["present_jewel"] + gold;
                SaveUser(r.Uid, user);
                var answer = UserAnswer(user);
                answer["egg_spall_count"] = added;
                answer["gold_egg_count"] = gold;
                return answer;
            });
        }
    }
}
