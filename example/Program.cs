// The host's part: BepInEx creates the plugin and Unity calls its Start; then the game calls its methods.
using System;
using System.Reflection;

typeof(Plugin).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);
var hero = new CR.Hero();
Show("CR.Hero.Title", () => hero.Title());
Show("CR.Hero.Length", () => hero.Length());
Show("PCE.Rules.Allowed", () => PCE.Rules.Allowed(null));
Show("PCE.Rules.Fail", () => PCE.Rules.Fail());
Show("CRX.Other.Length", () => CRX.Other.Length(null));

static void Show(string call, Func<object> run)
{
    try { Console.WriteLine(call + " returned " + (run() ?? "null")); }
    catch (Exception e) { Console.WriteLine(call + " threw " + e.GetType().Name); }
}
