// Game server stand-in: accounts. user/create, user/get (the record as "user_data", a JSON string in
// the client's UserServer.Data names), the device-transfer state (user/get_moving_info,
// user/finish_restore) and the required game version. The client settings in the record are
// UserSettings, each overridden by its entry in <dataFolder>/settings.json (a JSON object in the same
// UserServer.Data names, e.g. {"mIsEnableSerial": true, "mPureAdCountMax": 3}).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Server-side settings sent with every user record, where settings.json does not set them.
        static readonly Dictionary<string, object> UserSettings = new Dictionary<string, object>
        {
            ["mEnableSmartBeat"] = false, ["mIsEnableVungle"] = false, ["mIsEnableMaio"] = false, ["mIsEnableAdColony"] = false,
            ["mIsEnableSerial"] = false, ["mIsCollaboEnable"] = false, ["mMovieLogState"] = 0, ["mPureAdCountMax"] = 0,
            ["mPureAdWeight"] = 0, ["mNisetamaCoolTime"] = 3600, ["mNisetamaMovieCountMax"] = 3, ["mRouletteCoolTime"] = 3600,
            ["mRouletteRetryRate"] = 0,
        };

        void RegisterUser()
        {
            Route("user/create", r =>
            {
                string uid = Guid.NewGuid().ToString("N");
                var user = new JsonObject
                {
                    ["guid"] = uid,
                    ["user_code"] = Random.Shared.Next(100000000, 999999999).ToString(),
                    ["egg_spall_count"] = 0,
                    ["egg_spall_max"] = 10,
                    ["present_jewel"] = 0,
                    ["purchase_jewel"] = 0,
                    ["is_moving"] = 0,
                    ["moving_password"] = "",
                };
                SaveUser(uid, user);
                return UserAnswer(user);
            });
            Route("user/get", r =>
            {
                var user = LoadUser(r.Uid);
                return user == null ? Fail("unknown user") : UserAnswer(user);
            });
            Route("user/get_moving_info", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                return Success(new Dictionary<string, object> { ["is_moving"] = (int)user["is_moving"], ["moving_password"] = (string)user["moving_password"] });
            });
            Route("user/finish_restore", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                if ((int)user["is_moving"] != 2) return Fail("no restore pending");
                user["is_moving"] = 0;
                user["moving_password"] = "";
                SaveUser(r.Uid, user);
                return Success();
            });
        }

        /// <summary>Marks the user as restored on a new device (is_moving 2): its next boot takes the server's save.</summary>
        public void MarkMoving(string uid)
        {
            lock (gate)
            {
                var user = LoadUser(uid);
                user["is_moving"] = 2;
                SaveUser(uid, user);
            }
        }

        /// <summary>The answer that carries a user record: user_data, server_time, game_version.</summary>
        Dictionary<string, object> UserAnswer(JsonObject user)
        {
            var data = new Dictionary<string, object>(UserSettings)
            {
                ["mGuid"] = (string)user["guid"],
                ["mUserCode"] = (string)user["user_code"],
                ["mEggSpallCount"] = (int)user["egg_spall_count"],
                ["mEggSpallMax"] = (int)user["egg_spall_max"],
                ["mPresentJewel"] = (int)user["present_jewel"],
                ["mPurchaseJewel"] = (int)user["purchase_jewel"],
            };
            if (File.Exists(DataPath("settings.json")))
                foreach (var s in JsonNode.Parse(File.ReadAllText(DataPath("settings.json"))).AsObject())
                    if (UserSettings.ContainsKey(s.Key)) data[s.Key] = s.Value;
            return Success(new Dictionary<string, object>
            {
                ["user_data"] = System.Text.Json.JsonSerializer.Serialize(data),
                ["server_time"] = Now(),
                ["game_version"] = 0,   // no newer app version is asked for
            });
        }
    }
}
