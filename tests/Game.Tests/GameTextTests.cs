using UnityEngine;
using Xunit;

public class GameTextTests
{
    // The typewriter box's children, as its prefab holds them.
    static GameText Box(string text)
    {
        Engine.Reset();
        var go = new GameObject("Navi");
        World.Node(go, "Message", typeof(UILabel));
        World.Node(go, "TapNext");
        World.Node(go, "Background", typeof(UISprite));
        var box = go.AddComponent<GameText>();
        box.Init(null, new[] { text });
        box.Open();
        return box;
    }

    static string Reveal(GameText box, int frames)
    {
        for (int i = 0; i < frames; i++) box.Update();
        return box.transform.Find("Message").GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheTypewriterKeepsColourTagsWholeAndTurnsAnEscapedBreakIntoOne()
    {
        // A colour tag and its end come out whole, even at the end of the text.
        Assert.Equal("[ff0000]", Reveal(Box("[ff0000]ab[-]"), 1));
        Assert.Equal("[ff0000]ab[-]", Reveal(Box("[ff0000]ab[-]"), 20));
        // "\n" written out in the data is one line break, and the letter after it is shown once.
        Assert.Equal("ab\ncd", Reveal(Box("ab\\ncd"), 20));
        // Opened again after it was read and closed, the box types its text out again.
        var box = Box("abc");
        Reveal(box, 20);
        box.Close();
        box.Open();
        Assert.Equal("abc", Reveal(box, 20));
    }
}
