/*
 * Checks that the two string ciphers give back their input only under the same password, and that
 * MiniJsonWrapper carries a nested object graph to JSON and back. The cipher tests expect null,
 * not an exception, for a wrong password or for text that won't decode. The JSON test covers a
 * list, an array, a single nested object, a top-level array that can't map, and a dictionary
 * holding a null value.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CryptoAndJsonTests
{
    [Fact]
    public void CEncryptRoundTripsAndRefusesAWrongPassword()
    {
        string enc = CEncrypt.EncryptString("{\"guid\":\"abc\"}", "pass-1");
        Assert.NotEqual("{\"guid\":\"abc\"}", enc);
        Assert.Equal("{\"guid\":\"abc\"}", CEncrypt.DecryptString(enc, "pass-1"));
        // A wrong password gives null, not garbled text.
        Assert.Null(CEncrypt.DecryptString(enc, "pass-2"));
        // Text that is not Base64 also gives null; this call passes the text alone, with no
        // password.
        Assert.Null(CEncrypt.DecryptString("not base64 ***"));
    }

    [Fact]
    public void ABEncryptRoundTripsBytesAndTextAndRefusesAWrongPassword()
    {
        byte[] data = { 1, 2, 3, 250, 0, 7 };
        // The bytes include 0 and 250, so the round trip covers values outside printable text.
        Assert.Equal(data, ABEncrypt.Decrypt(ABEncrypt.Encrypt(data, "k"), "k"));
        string enc = ABEncrypt.EncryptString("bundle info", "k");
        Assert.Equal("bundle info", ABEncrypt.DecryptString(enc, "k"));
        Assert.Null(ABEncrypt.DecryptString(enc, "other"));
    }

    public class Inner { public int id; public string name; }
    public class Outer { public int count; public bool on; public List<Inner> items; public Inner[] array; public Inner single; public Dictionary<string, int?> scores; }

    [Fact]
    public void MiniJsonWrapperMapsNestedClassesAndLists()
    {
        var o = new Outer { count = 3, on = true, single = new Inner { id = 9, name = "x" },
            items = new List<Inner> { new Inner { id = 1, name = "a" }, new Inner { id = 2, name = "b" } },
            array = new[] { new Inner { id = 5, name = "e" } } };
        string json = MiniJsonWrapper.ToJson(o);
        var back = MiniJsonWrapper.ToObject<Outer>(json);
        Assert.Equal(3, back.count);
        Assert.True(back.on);
        Assert.Equal(9, back.single.id);
        Assert.Equal(new[] { "a", "b" }, back.items.ConvertAll(i => i.name).ToArray());
        Assert.Equal("e", back.array[0].name);
        // A top-level JSON array can't fill Outer's fields, and the wrapper answers null.
        Assert.Null(MiniJsonWrapper.ToObject<Outer>("[1,2]"));
        // A dictionary goes out as an object under its keys, a null value kept.
        o.scores = new Dictionary<string, int?> { ["a"] = 1, ["b"] = null, ["c"] = 3 };
        // MiniJSON reads objects as string-keyed dictionaries and whole numbers as long, hence the
        // 1L and 3L expected.
        var scores = (IDictionary<string, object>)((IDictionary<string, object>)MiniJSON.Json.Deserialize(MiniJsonWrapper.ToJson(o)))["scores"];
        Assert.Equal(new object[] { 1L, null, 3L }, new[] { "a", "b", "c" }.Select(k => scores[k]).ToArray());
    }
}
