/*
 * At startup, scans every loaded assembly for types whose full name begins with "CR." or "PCE."
 * and attaches one shared Harmony finalizer to each concrete, non-generic, non-iterator method
 * they declare. Start drives the scan and logs then skips any assembly or type that cannot be
 * reflected. The finalizer then decides on each call which exceptions are dropped.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx;
using HarmonyLib;

// Installs a Harmony finalizer on every method declared by CR.* and PCE.* types
// so that NullReferenceExceptions thrown there become no-ops. The finalizer
// logs nothing; patch failures are logged with the exception type name only.
[BepInPlugin("local.fix.silence.cr_pce", "CR PCE Silencer", "0.1.0")]
public class Plugin : BaseUnityPlugin
{
    private const BindingFlags MethodFlags =
        BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Resolved by name through reflection, so renaming Finalizer or making it anything other than
    /// private static leaves this null.
    /// </summary>
    private static readonly HarmonyMethod FinalizerMethod = new HarmonyMethod(
        typeof(Plugin).GetMethod("Finalizer", BindingFlags.NonPublic | BindingFlags.Static));

    private void Start()
    {
        var harmony = new Harmony("local.fix.silence.cr_pce");
        int n = 0;
        foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try { types = asm.GetTypes(); }
            catch (ReflectionTypeLoadException e)
            {
                var list = new List<Type>();
                foreach (var t in e.Types) if (t != null) list.Add(t);
                types = list.ToArray();
            }
            catch (Exception e)
            {
                Logger.LogWarning("skip assembly " + asm.FullName + ": " + e.GetType().Name);
                continue;
            }
            foreach (var t in types)
            {
                if (t == null || t.FullName == null) continue;
                // Ordinal prefix match that includes the dot, so "CR.Foo" is patched but "CRX.Foo"
                // is not.
                if (!t.FullName.StartsWith("CR.", StringComparison.Ordinal) && !t.FullName.StartsWith("PCE.", StringComparison.Ordinal)) continue;
                MethodInfo[] ms;
                try { ms = t.GetMethods(MethodFlags); }
                catch (Exception e) { Logger.LogWarning("skip type " + t.FullName + ": " + e.GetType().Name); continue; }
                foreach (var m in ms)
                {
                    if (m == null) continue;
                    // Harmony needs a concrete method body, so abstract and generic methods are
                    // skipped.
                    if (m.IsAbstract || m.IsGenericMethod || m.IsGenericMethodDefinition || m.ContainsGenericParameters) continue;
                    // Iterator bodies run later, when the returned enumerator is advanced and
                    // outside this method's call, so a finalizer here would not see their
                    // exceptions.
                    if (typeof(System.Collections.IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                    // n counts only the patches that succeeded.
                    try { harmony.Patch(m, finalizer: FinalizerMethod); n++; }
                    catch (Exception e) { Logger.LogWarning("patch failed: " + t.FullName + "." + m.Name + " (" + e.GetType().Name + ")"); }
                }
            }
        }
        Logger.LogInfo("finalizers installed: " + n);
    }

    // __exception is null when the method did not throw. Only
    // NullReferenceException is swallowed; everything else still raises.
    static Exception Finalizer(Exception __exception)
    {
        if (__exception is NullReferenceException) return null;
        return __exception;
    }
}
