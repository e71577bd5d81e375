// Game server stand-in: events. event/get_lists answers the events of <dataFolder>/events.json (an array
// of {id, category, union_int, from_date, to_date, reward_date}, dates in unix seconds); none without it.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        void RegisterEvent()
        {
            Route("event/get_lists", r =>
            {
                string file = DataPath("events.json");
                return Success(new Dictionary<string, object> { ["event_list"] = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : new JsonArray() });
            });
        }
    }
}
