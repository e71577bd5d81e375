// Game server stand-in: paid gold. purchase/purchase credits the gold of the item (the catalogue
// <dataFolder>/purchase_items.json, {"item id": gold}) to the user's purchase jewels once per receipt
// (a receipt sent again is answered without a second credit) and answers the new user record.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        void RegisterPurchase()
        {
            Route("purchase/purchase", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                var items = PurchaseItems();
                string itemId = r.Form.GetValueOrDefault("item_id", "");
                string receipt = r.Form.GetValueOrDefault("receipt", "");
                if (!items.ContainsKey(itemId)) return Fail("unknown item");
                if (string.IsNullOrEmpty(receipt)) return Fail("no receipt");
                var receipts = user["receipts"] as JsonArray ?? new JsonArray();
                foreach (var done in receipts) if ((string)done == receipt) return UserAnswer(user);
                receipts.Add(receipt);
                user["receipts"] = receipts.DeepClone();
                user["purchase_jewel"] = (int)user["purchase_jewel"] + (int)items[itemId];
                SaveUser(r.Uid, user);
                return UserAnswer(user);
            });
        }
    }
}
