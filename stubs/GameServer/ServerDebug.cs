// Game server stand-in: the debug menu's request. debug/user/dbg_send adds add_count free gold
// eggs to the user and answers the new user record.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        void RegisterDebug()
        {
            Route("debug/user/dbg_send", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                int add;
                if (!int.TryParse(r.Form.GetValueOrDefault("add_count", ""), out add)) return Fail("bad request");
                user["present_jewel"] = (int)user["present_jewel"] + add;
                SaveUser(r.Uid, user);
                return UserAnswer(user);
            });
        }
    }
}
