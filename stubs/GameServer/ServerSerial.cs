// Game server stand-in: present codes. present/serial_code (uid, code) grants the present of a code
// the server was given (AddSerialCode), once: a used, unknown or empty code is refused. The codes are
// kept in <dataFolder>/serial_codes.json; the answer is the one of present/receive.
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        void RegisterSerial()
        {
            Route("present/serial_code", r =>
            {
                var user = LoadUser(r.Uid);
                if (user == null) return Fail("unknown user");
                string code = r.Form.TryGetValue("code", out var c) ? c.Trim() : "";
                var codes = SerialCodes();
                var entry = code.Length == 0 ? null : codes[code] as JsonObject;
                if (entry == null) return Fail("invalid code");
                if (entry["used_by"] != null) return Fail("code already used");
                entry["used_by"] = r.Uid;
                File.WriteAllText(DataPath("serial_codes.json"), codes.ToJsonString());
                return Received(r.Uid, user, entry["present"].DeepClone().AsObject());
            });
        }

        JsonObject SerialCodes()
        {
            string file = DataPath("serial_codes.json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        }

        /// <summary>Gives the server a code that grants one present (type: the client's Present.eType), usable once.</summary>
        public void AddSerialCode(string code, int type, int contentId, int num, string desc)
        {
            lock (gate)
            {
                var codes = SerialCodes();
                codes[code] = new JsonObject { ["present"] = NewPresent(0, 0, desc, type, contentId, num, desc, false), ["used_by"] = null };
                File.WriteAllText(DataPath("serial_codes.json"), codes.ToJsonString());
            }
        }
    }
}
