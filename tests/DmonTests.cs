/*
 * Tests DMON text parsing end to end: each test passes a string to new DMON().Parse, reads the
 * returned DMONTable<object> by key or copies it into a plain object with ToClass, and checks the
 * values. DMON.includePaths is static, so each include test assigns its own list before it parses.
 */
using System;
using System.IO;
using Xunit;

public class DmonTests
{
    /// <summary>
    /// Target for ToClass; its public field names match the top-level keys name, age and alive.
    /// </summary>
    public class Player
    {
        public string name;
        public int age;
        public bool alive;
    }

    [Fact]
    public void ParsesValuesTablesAndVariablesIntoAClass()
    {
        // Five keys reach the root (name, age, alive, stats and run), because the starred line
        // defines speed as a variable rather than a key; run reads it through *speed, so Count is
        // 5 and run yields 5.
        string text = "name = \"Big Hoodoo\"\nage = 42\nalive = true\n*speed = 5\nstats {\n  hp = 10\n  tag = 'x'\n}\nrun = *speed\n";

        DMONTable<object> root = new DMON().Parse(text);

        Assert.Equal(5, root.Count);
        Assert.Equal(5, root["run"].ExtractValue());
        Assert.Equal("Big Hoodoo", root["name"].ExtractValue());
        Assert.Equal(10, root["stats"]["hp"].ExtractValue());
        Assert.Equal('x', root["stats"]["tag"].ExtractValue());
        var player = new Player();
        root.ToClass(player);
        Assert.Equal("Big Hoodoo", player.name);
        Assert.Equal(42, player.age);
        Assert.True(player.alive);
    }

    public class Stats
    {
        public float speed;
        public object[] items;
        public string Title { get { return "Stats"; } }
    }

    [Fact]
    public void ADecimalReadsTheSameInAnyCultureAnEmptyArrayIsEmptyAndAGetOnlyPropertyIsLeft()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // German formatting uses a comma as the decimal separator, so 1.5 reads as 1.5 only if
        // parsing ignores the current culture; the finally block puts the thread's culture back
        // for later tests.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            DMONTable<object> root = new DMON().Parse("speed = 1.5\nitems = []\nTitle = \"Boss\"\n");
            var stats = new Stats();
            root.ToClass(stats);
            Assert.Equal(1.5f, stats.speed);
            Assert.Empty(stats.items);
            Assert.Equal("Stats", stats.Title);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AnIncludeIsReadFromTheFirstPathHoldingIt()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, "child.dmon"), "hp = 7\n");
        DMON.includePaths = new[] { "no-such-folder", folder };

        DMONTable<object> root = new DMON().Parse("other = include child.dmon\n");

        Assert.Equal(7, root["other"]["hp"].ExtractValue());
    }

    [Fact]
    public void AnIncludeThatNoPathHoldsThrows()
    {
        DMON.includePaths = new[] { "no-such-folder" };
        // Assert.Throws passes only when the thrown object's type is exactly Exception, not a
        // derived type.
        var e = Assert.Throws<Exception>(() => new DMON().Parse("other = include missing.dmon\n"));
        Assert.Contains("missing.dmon", e.Message);
    }
}
