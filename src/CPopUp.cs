using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;

/// <summary>
/// Message boxes shown with DefaultDesktopOnly so they appear on the active desktop.
/// </summary>
public class CPopUp
{
    public static void warn(string msg)
    {
        if (msg != null)
            MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }
    public static void info(string msg)
    {
        if (msg != null)
            MessageBox.Show(msg, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool okCancel(string msg)
    {
        if (msg == null)
            return false;
        if (MessageBox.Show(msg, "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly) == System.Windows.Forms.DialogResult.OK)
            return true;
        return false;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool yesNo(string msg)
    {
        if (msg == null)
            return false;
        if (MessageBox.Show(msg, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly) == System.Windows.Forms.DialogResult.Yes)
            return true;
        return false;
    }
}
