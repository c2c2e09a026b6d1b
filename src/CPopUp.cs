using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;

/// <summary>
/// Message boxes shown with DefaultDesktopOnly so they appear on the active desktop.
/// </summary>
public class CPopUp
{
    /// <summary>
    /// The main window: popups raised on another thread (the worker's scripts) are shown on its
    /// thread. Under Mono all windows share one X connection: a message box looping on the worker
    /// read from it while the window thread, scrolling the console, waited there for its expose
    /// event, and both hung.
    /// </summary>
    public static Control Owner;

    private static DialogResult show(string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton button, MessageBoxOptions options)
    {
        if (Owner != null && Owner.InvokeRequired)
            return (DialogResult)Owner.Invoke(new System.Func<DialogResult>(() => MessageBox.Show(msg, caption, buttons, icon, button, options)));
        return MessageBox.Show(msg, caption, buttons, icon, button, options);
    }

    public static void warn(string msg)
    {
        if (msg != null)
            show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }
    public static void info(string msg)
    {
        if (msg != null)
            show(msg, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool okCancel(string msg)
    {
        if (msg == null)
            return false;
        if (show(msg, "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly) == System.Windows.Forms.DialogResult.OK)
            return true;
        return false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool yesNo(string msg)
    {
        if (msg == null)
            return false;
        if (show(msg, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly) == System.Windows.Forms.DialogResult.Yes)
            return true;
        return false;
    }
}
