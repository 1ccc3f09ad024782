// Stand-in for the outside services' callback delivery (Photon, PlayFab, store, ads, Facebook): their answers come
// in the engine stand-in's loop, at the start of a later frame, and named callbacks reach the live MonoBehaviours.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal static class InLoop
{
    static List<(int epoch, Action action)> queue = new List<(int, Action)>();
    static int epoch, seenFrame;

    /// <summary>Seconds of loop time.</summary>
    internal static double Time => UnityEngine.Time.timeAsDouble;

    /// <summary>Runs the action at the start of a later frame; answers still due when the loop is reset are dropped.</summary>
    internal static void Post(Action action)
    {
        NoticeReset();
        queue.Add((epoch, action));
        Loop.OnFrame -= Pump;
        Loop.OnFrame += Pump;
    }

    // The loop's frame count only goes back when Loop.Reset has run.
    static void NoticeReset()
    {
        if (UnityEngine.Time.frameCount < seenFrame) epoch++;
        seenFrame = UnityEngine.Time.frameCount;
    }

    static void Pump()
    {
        NoticeReset();
        var now = queue;
        queue = new List<(int, Action)>();
        foreach (var (posted, action) in now)
        {
            if (posted != epoch) continue;
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Calls the method of that name on every live MonoBehaviour that has one, as the engine's SendMessage
    /// does: one taking these arguments, else one taking none. With an attribute type, only methods carrying it.
    /// Returns how many were called.</summary>
    internal static int Send(string method, Type attribute, params object[] args)
    {
        int called = 0;
        foreach (var target in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            if (target == null) continue;
            var m = Find(target.GetType(), method, args.Length, attribute) ?? Find(target.GetType(), method, 0, attribute);
            if (m == null) continue;
            called++;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
        return called;
    }

    internal static int Send(string method, params object[] args) => Send(method, null, args);

    static MethodInfo Find(Type type, string name, int argc, Type attribute)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(flags))
                if (m.Name == name && m.GetParameters().Length == argc && (attribute == null || m.IsDefined(attribute, true)))
                    return m;
        return null;
    }
}
