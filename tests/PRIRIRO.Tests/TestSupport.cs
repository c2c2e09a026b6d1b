using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PRIRIRO;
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

// The main window and its worker thread, as Program.Main joins them; the window is pumped
// while the worker runs, since its answers come back through Invoke.
sealed class Window : IDisposable
{
    public CWorker Worker = new CWorker(new CIPC());
    public Form1 Form;
    int m_idle;
    Thread m_thread;

    public Window()
    {
        Form = new Form1(Worker);
        Form.Show();
        // The detection posted at start is taken out, so the views' requests come next.
        Assert.Equal(CRequest.TYPE.PROGRAMMER_DETECTION, Worker.IPC.Request.Type);
        Worker.Progress += p => { if (p == null) m_idle++; };
    }

    public void Until(Func<bool> done)
    {
        if (m_thread == null)
        {
            m_thread = new Thread(Worker.entryPoint) { IsBackground = true };
            m_thread.Start();
        }
        for (int i = 0; i < 6000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
        Assert.True(done());
    }

    // Does what posts a chain and waits for the worker to finish it and the chains its answers post.
    public void Run(Action post, int chains = 1)
    {
        int idle = m_idle;
        post();
        Until(() => m_idle >= idle + chains);
    }

    public void Dispose()
    {
        if (m_thread != null)
        {
            Worker.IPC.post(new CRequest(CRequest.TYPE.EXIT));
            Until(() => !m_thread.IsAlive);
        }
        Form.Dispose();
    }
}

// Answers each modal window opened while an action runs (a file dialog, a message box, About) with
// its accept button, once `seen` has looked at it; the window may belong to the worker's thread.
static class Modal
{
    public static void Answer(Action action, Action<Form> seen = null)
    {
        HashSet<Form> answered = new HashSet<Form>();
        using (new System.Threading.Timer(_ =>
        {
            Form[] open;
            // The list may change under the copy: it is read again on the next tick.
            try { open = Application.OpenForms.Cast<Form>().ToArray(); } catch (InvalidOperationException) { return; }
            lock (answered)
                foreach (Form form in open)
                    if (form.Modal && form.IsHandleCreated && form.AcceptButton != null && answered.Add(form))
                        form.BeginInvoke((Action)(() => { seen?.Invoke(form); form.AcceptButton.PerformClick(); }));
        }, null, 100, 100))
            action();
    }
}
