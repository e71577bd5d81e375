/*
 * Checks the static data lookups against the shipped tables, both on first load and after an
 * unload. It also checks that each lookup that misses gives its own empty answer: null, -1, an
 * empty string or an empty array. Both tests call SetUp first.
 */
using Xunit;

public class StaticDataTests
{
    [Fact]
    public void LookupsReadTheShippedTablesAgainAfterUnload()
    {
        StaticDataLoader.SetUp();
        for (int pass = 0; pass < 2; pass++)
        {
            Assert.Equal(1, StaticDataLoader.GetEggDataById(1).egg_id);
            Assert.Equal(new[] { 201 }, System.Array.ConvertAll(StaticDataLoader.GetReipeDatasByCookWareId(2), r => r.recipe_id));
            Assert.Equal(2, StaticDataLoader.GetReipeDatasByCookWareId(2, -1).Length);
            Assert.Equal("Connection error", StaticDataLoader.GetSystemTextByKey("connection_error_title"));
            Assert.Equal(30, StaticDataLoader.GetConstantById((int)Constants.eConstants.APP_FRAMERATE));
            // Unloading at the end of each pass makes the second pass prove that the tables are
            // read again when asked for.
            StaticDataLoader.StaticDataUnload();
        }
    }

    [Fact]
    public void LookupsThatMissGiveTheirEmptyAnswers()
    {
        StaticDataLoader.SetUp();
        Assert.Null(StaticDataLoader.GetEggDataById(99999));
        Assert.Equal(-1, StaticDataLoader.GetConstantById(99999));
        Assert.Equal(string.Empty, StaticDataLoader.GetSystemTextByKey("no_such_key"));
        Assert.Empty(StaticDataLoader.GetReipeDatasByCookWareId(9));
    }
}
