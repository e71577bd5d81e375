// Game server stand-in: the shop and the paid-gold list.
// shop/buy charges a gold-priced shop record (pay_type 1) at the server's own price, taken from
// <dataFolder>/shop_list.json (the s_shop_list table's form, {"records":[{id, category, price, pay_type, ...}]};
// the id and, where the record has one, the category must match the request's):
// present jewels first, then purchase jewels; it refuses an unknown or GP-priced record and a short
// balance, and answers the new user record.
// purchase/list answers the paid items of the catalogue <dataFolder>/purchase_items.json ({"item id": gold})
// in the client's PurchaseServer.Data names (name: the item id, price: one unit per gold);
// purchase/before allows a store purchase of a catalogue item by a known user.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        JsonObject PurchaseItems()
        {
            string file = DataPath("purchase_items.json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        }

        /// <summary>Takes price gold from the user, present jewels first; false, taking none, when the user has less.</summary>
        static bool PayGold(JsonObject user, int price)
        {
            int present = (int)user["present_jewel"], purchase = (int)user["purchase_jewel"];
            if (present + purchase < price) return false;
            int fromPresent = System.Math.Min(present, price);
            user["present_jewel"] = present - fromPresent;
            user["purchase_jewel"] = purchase - (price - fromPresent);
            return true;
        }

        void RegisterShop()
        {
            Route("shop/buy", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                string file = DataPath("shop_list.json");
                JsonNode record = null;
                if (File.Exists(file))
                    foreach (var rec in JsonNode.Parse(File.ReadAllText(file))["records"].AsArray())
                        if (rec["id"].ToString() == r.Form.GetValueOrDefault("shop_id", "")
                            && (rec["category"] == null || rec["category"].ToString() == r.Form.GetValueOrDefault("category", ""))) record = rec;
                if (record == null || (int)record["pay_type"] != 1) return Fail("unknown item");
                if (!PayGold(user, (int)record["price"])) return Fail("not enough gold");
                SaveUser(r.Uid, user);
                return UserAnswer(user);
            });
            Route("purchase/list", r =>
            {
                if (LoadUser(r.Uid) == null) return Fail("unknown user");
                var list = new List<object>();
                foreach (var item in PurchaseItems())
                {
                    int gold = (int)item.Value;
                    list.Add(new Dictionary<string, object> { ["mId"] = list.Count + 1, ["mName"] = item.Key, ["mPrice"] = gold, ["mJuwelNum"] = gold, ["mUnbillId"] = item.Key });
                }
                return Success(new Dictionary<string, object> { ["purchase_list"] = list });
            });
            Route("purchase/before", r =>
            {
                if (LoadUser(r.Uid) == null) return Fail("unknown user");
                if (!PurchaseItems().ContainsKey(r.Form.GetValueOrDefault("item_id", ""))) return Fail("unknown item");
                return Success();
            });
        }
    }
}
