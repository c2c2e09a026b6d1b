using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

// The board and device stand-ins are one state for the whole process (and some tests change the
// working directory): test classes must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Reaches the members the window and tabs keep private.
static class Reach
{
    public const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, ANY).Invoke(target, args);
    }

    public static T Field<T>(object target, string name, Type type = null)
    {
        return (T)(type ?? target.GetType()).GetField(name, ANY).GetValue(target);
    }
}

// A worker thread fed through its CIPC, as Program.Main joins them.
sealed class Session : IDisposable
{
    public CWorker Worker = new CWorker(new CIPC());
    Thread m_thread;

    public Session()
    {
        m_thread = new Thread(Worker.entryPoint) { IsBackground = true };
        m_thread.Start();
    }

    public CRequest Run(CRequest req)
    {
        ManualResetEventSlim done = new ManualResetEventSlim();
        CRequest last = req;
        while (last.Next != null) last = last.Next;
        last.Done = r => done.Set();
        Assert.Equal(0, Worker.IPC.post(req));
        Assert.True(done.Wait(60000));
        return req;
    }

    public void Dispose()
    {
        Worker.IPC.post(new CRequest(CRequest.TYPE.EXIT));
        m_thread.Join(5000);
    }
}

sealed class Log : CConsole
{
    public List<string> Lines = new List<string>();
    public int Disconnected;
    public void write(string str) { Lines.Add(str); }
    public void writeline(string str) { Lines.Add(str); }
    public void clear() { Lines.Clear(); }
    public void disconnect() { Disconnected++; }
}
