using System;
using System.IO;
using System.Reflection;
using Xunit;

public class PluginTests
{
    // Start patches the whole process, so it runs once, as the example host calls it.
    static readonly string Log;

    static PluginTests()
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        typeof(Plugin).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);
        Console.SetOut(console);
        Log = log.ToString();
    }

    [Fact]
    public void StartPatchesEachPlainMethodOnce()
    {
        // Title, Length, Act, Allowed, Fail and the five methods of Walk's enumerator; not the
        // abstract Unit.Act, the generic First or the iterator Walk itself.
        Assert.Equal("[Info] finalizers installed: 10", Log.Trim());
    }

    [Fact]
    public void NullReferenceReturnsDefault()
    {
        var hero = new CR.Hero();
        Assert.Null(hero.Title());
        Assert.Equal(0, hero.Length());
        Assert.False(PCE.Rules.Allowed(null));
    }

    [Fact]
    public void OtherExceptionsSkippedMethodsAndOtherTypesStillRaise()
    {
        Assert.Throws<InvalidOperationException>(() => PCE.Rules.Fail());
        Assert.Throws<NullReferenceException>(() => new CR.Hero().First<int>(null));
        Assert.Throws<NullReferenceException>(() => CRX.Other.Length(null));
    }
}
