using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the player in this process as a new run of the program would: a fresh engine, SaveData
/// read again from its file, and everything printed kept in Log.
/// </summary>
static class Game
{
    public static readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public static StringBuilder Log = new StringBuilder();
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Dir);
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Engine.Print = s => Log.AppendLine(s);
    }

    /// <summary>What a new process would have: SaveData not yet read, no ad cached.</summary>
    static void NewProcess()
    {
        (Get(typeof(SaveData), "fs") as IDisposable)?.Dispose();
        Set(typeof(SaveData), "fs", null);
        Set(typeof(SaveData), "isInit", false);
        ((System.Collections.Generic.HashSet<string>)Get(typeof(ChartboostSDK.Chartboost), "cached")).Clear();
        Engine.Reset();
    }

    /// <summary>Starts the player; the save is wiped first unless keepSave.</summary>
    public static Player Start(bool keepSave = false, int seed = 1)
    {
        if (!keepSave) Wipe();
        NewProcess();
        Log.Clear();
        return new Player(seed);
    }

    public static void Wipe()
    {
        NewProcess();
        Directory.CreateDirectory(Dir);
        foreach (string f in Directory.GetFiles(Dir)) File.Delete(f);
    }

    /// <summary>Writes these values into a fresh save file through SaveData.</summary>
    public static void Preset(params (string key, object value)[] values)
    {
        Wipe();
        SaveData.init();
        foreach (var (key, value) in values)
        {
            if (value is Hashtable h) SaveData.setHash(key, h); else SaveData.setInt(key, (int)value);
        }
        SaveData.save();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Run(this Player player, params string[] commands)
    {
        return Logged(() => { foreach (string c in commands) player.Exec(c); });
    }

    /// <summary>Runs the action and returns what it printed.</summary>
    public static string Logged(Action action)
    {
        int from = Log.Length;
        action();
        return Log.ToString(from, Log.Length - from);
    }

    /// <summary>A returning player's game scene with the first piece falling.</summary>
    public static Player InGame(bool keepSave = false)
    {
        if (!keepSave) Preset(("isNewUser", 1));
        Player p = Start(true);
        p.Run("wait 1", "press gotoGameScene", "wait 0.2");
        return p;
    }

    public static object Get(object target, string name)
    {
        Type t = target as Type ?? target.GetType();
        for (; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target is Type ? null : target);
        }
        throw new MissingFieldException(name);
    }

    public static void Set(object target, string name, object value)
    {
        Type t = target as Type ?? target.GetType();
        t.GetField(name, All).SetValue(target is Type ? null : target, value);
    }

    public static object Call(object target, string name, params object[] args)
    {
        return target.GetType().GetMethod(name, All).Invoke(target, args);
    }

    public static BlockGroup Falling()
    {
        return Engine.SceneObjects.Select(o => o.GetComponent<BlockGroup>()).FirstOrDefault(g => g != null && g.isMoving);
    }

    /// <summary>Colours the falling piece, bottom first, once its own Start has coloured it.</summary>
    public static void Colour(this Player p, params Block.eType[] types)
    {
        p.Run("wait 0.1");
        BlockGroup g = Falling();
        for (int i = 0; i < types.Length; i++) g.blocks[i].type = types[i];
    }

    /// <summary>Moves the falling piece to the column, drops it and waits past the grace time.</summary>
    public static string DropAt(this Player p, int column)
    {
        float x = Falling().transform.localPosition.x;
        int at = (int)Math.Round(x / Slot.SIZE);
        for (; at > column; at--) p.Run("key left");
        for (; at < column; at++) p.Run("key right");
        return p.Run("key down", "wait 1.5");
    }

    /// <summary>B A A then A B B into column 0: the A's clear, and the B's that fall make a chain.</summary>
    public static string Chain(this Player p)
    {
        p.Colour(Block.eType.B, Block.eType.A, Block.eType.A);
        p.DropAt(0);
        p.Colour(Block.eType.A, Block.eType.B, Block.eType.B);
        return p.DropAt(0) + p.Run("wait 2");
    }

    public static Block Cell(int x, int y)
    {
        Slot slot = ((Hashtable)Get(Slots.instance, "slotsHash"))[x + "_" + y] as Slot;
        return slot.block;
    }

    /// <summary>A block of the given colour put straight into the grid.</summary>
    public static Block Put(int x, int y, Block.eType type)
    {
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SingleBlock"));
        obj.transform.parent = Slots.instance.transform;
        Block b = obj.GetComponent<Block>();
        b.type = type;
        Call(Slots.instance, "fillToSlot", x, y, b, null);
        return b;
    }
}
