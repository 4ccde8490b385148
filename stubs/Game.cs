// Stand-in for the game's own code: a few CR. and PCE. types for the plugin to patch, and one outside them.
using System;
using System.Collections;

namespace CR
{
    public abstract class Unit
    {
        protected string name;
        public string Title() => name.ToUpper();
        public int Length() => name.Length;
        public abstract void Act();
        public T First<T>(T[] items) => items[0];
        public IEnumerator Walk() { yield return name.Length; }
    }

    public class Hero : Unit
    {
        public override void Act() { }
    }
}

namespace PCE
{
    public static class Rules
    {
        public static bool Allowed(string rule) => rule.Contains('!');
        public static int Fail() => throw new InvalidOperationException("not a null");
    }
}

namespace CRX
{
    public static class Other
    {
        public static int Length(string text) => text.Length;
    }
}
