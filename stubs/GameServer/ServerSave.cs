// Game server stand-in: save data. The slots (one JSON string per store) are kept in the user's file
// with a save counter (revision). save/save stores the posted slots when the client's revision is the
// server's (or when forced) and answers the new revision; otherwise it refuses with "clash": true.
// save/load answers all slots and the revision, and refuses with "clash" when the client claims a
// newer revision than the server holds.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        void RegisterSave()
        {
            Route("save/save", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                long revision = user["save_revision"] == null ? 0 : (long)user["save_revision"];
                if (r.Form.GetValueOrDefault("force") != "1" && long.Parse(r.Form.GetValueOrDefault("revision", "0")) != revision)
                    return Fail("save data clash", new Dictionary<string, object> { ["clash"] = true });
                var slots = user["save_slots"] as JsonObject ?? new JsonObject();
                foreach (var kv in JsonNode.Parse(r.Form.GetValueOrDefault("save_data", "{}")).AsObject())
                    slots[kv.Key] = kv.Value?.DeepClone();
                user["save_slots"] = slots.DeepClone();
                user["save_revision"] = revision + 1;
                SaveUser(r.Uid, user);
                return Success(new Dictionary<string, object> { ["revision"] = revision + 1 });
            });
            Route("save/load", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                long revision = user["save_revision"] == null ? 0 : (long)user["save_revision"];
                if (long.Parse(r.Form.GetValueOrDefault("revision", "0")) > revision)
                    return Fail("save data clash", new Dictionary<string, object> { ["clash"] = true });
                return Success(new Dictionary<string, object> { ["revision"] = revision, ["slots"] = user["save_slots"] ?? new JsonObject() });
            });
        }
    }
}
