// Game server stand-in: news and presents. information/get_list answers the news of
// <dataFolder>/information.json (an array of {mId, mTitle, mText}). present/get_list answers the
// user's unreceived presents (its "presents": {mId, mPresent_id, mContent_type, mContent_id,
// mContent_num, mDesc, login}) and the present ids of the login bonuses among them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        void RegisterInformation()
        {
            Route("information/get_list", r => Success(new Dictionary<string, object> { ["information_list"] = DataList("information.json") }));
            Route("present/get_list", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                var presents = (user["presents"] as JsonArray ?? new JsonArray()).Select(p => p.AsObject()).ToList();
                return Success(new Dictionary<string, object>
                {
                    ["present_list"] = presents.Select(p => p.ToJsonString()).ToArray(),
                    ["login_present_ids"] = presents.Where(p => (bool?)p["login"] == true).Select(p => (int)p["mPresent_id"]).ToArray(),
                });
            });
        }
    }
}
