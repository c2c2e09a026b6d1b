using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// The program's texts, icons and start picture. The pictures are plain, drawn in code: a coloured
/// tile with a sign, so that each icon can be told apart.
/// </summary>
public class CResource
{
    /// <summary>
    /// get(STRING) indexes s_strings by the enum value. A new member needs its text at the same
    /// position, or every later text shifts, or the last lookup runs past the end of the array.
    /// </summary>
    public enum STRING
    {
        PROGRAM_NAME, STANDARD_50494, STANDARD_50607, STANDARD_50XXX,
        MENU_TASK, MENU_TASK_CREATE, MENU_TASK_EDIT, MENU_TASK_EDIT_FILE, MENU_TASK_EDIT_DEVICE, MENU_TASK_EDIT_PROGRAMMER,
        MENU_TASK_TEST, MENU_TASK_TEST_COMMUNICATION, MENU_TASK_TEST_UB, MENU_TASK_TEST_STATUS, MENU_TASK_RESTORE,
        MENU_TASK_UPDATE, MENU_TASK_DLNB, MENU_TASK_RESTORE_PROGRAMMER,
        MENU_SETUP, MENU_SETUP_MODE_UNICABLE, MENU_SETUP_MODE_UNICABLE_INDEPENDENT, MENU_SETUP_MODE_UNICABLE_SHARED,
        MENU_SETUP_MODE_UNICABLE_LEGACY, MENU_SETUP_MODE_STATIC, MENU_SETUP_MODE_STATIC_INDEPENDENT, MENU_SETUP_MODE_STATIC_SHARED,
        MENU_SETUP_MODE_STATIC_LEGACY, MENU_SETUP_INPUT_QUATTRO, MENU_SETUP_INPUT_QUATTRO_ABCD, MENU_SETUP_INPUT_QUATTRO_A,
        MENU_SETUP_INPUT_QUATTRO_B, MENU_SETUP_INPUT_QUATTRO_C, MENU_SETUP_INPUT_QUATTRO_D, MENU_SETUP_INPUT_WIDEBAND,
        MENU_SETUP_INPUT_WIDEBAND_AB, MENU_SETUP_INPUT_WIDEBAND_CD, MENU_SETUP_LEGACY, MENU_SETUP_REMAP, MENU_SETUP_DLNB, MENU_SETUP_GAIN,
        MENU_DEBUG, MENU_DEBUG_CONSOLE, MENU_DEBUG_PROGRAMMER, MENU_DEBUG_SEND_DSQ, MENU_DEBUG_GENERATE_SCRIPT, MENU_DEBUG_RUN_SCRIPT,
        MENU_DEBUG_GENERATE_FRAME, MENU_DEBUG_SELF_TEST, MENU_DEBUG_DUMP_CFG, MENU_DEBUG_UPDATE_FOLDER,
        MENU_HELP, MENU_HELP_F1, MENU_HELP_ABOUT,
        TOOLTIP_MENU_TASK_CREATE, TOOLTIP_MENU_TASK_EDIT_FILE, TOOLTIP_MENU_TASK_EDIT_DEVICE, TOOLTIP_MENU_TASK_EDIT_PROGRAMMER,
        TOOLTIP_MENU_TASK_TEST_COMMUNICATION, TOOLTIP_MENU_TASK_TEST_UB, TOOLTIP_MENU_TASK_TEST_STATUS, TOOLTIP_MENU_TASK_RESTORE,
        TOOLTIP_MENU_TASK_UPDATE, TOOLTIP_MENU_TASK_DLNB, TOOLTIP_MENU_TASK_RESTORE_PROGRAMMER,
        TOOLTIP_MENU_DEBUG_CONSOLE, TOOLTIP_MENU_DEBUG_PROGRAMMER, TOOLTIP_MENU_DEBUG_SEND_DSQ, TOOLTIP_MENU_DEBUG_GENERATE_SCRIPT,
        TOOLTIP_MENU_DEBUG_RUN_SCRIPT, TOOLTIP_MENU_DEBUG_GENERATE_FRAME, TOOLTIP_MENU_DEBUG_SELF_TEST, TOOLTIP_MENU_DEBUG_DUMP_CFG,
        TOOLTIP_MENU_DEBUG_UPDATE_FOLDER,
        TOOLTIP_MENU_SETUP_MODE_UNICABLE, TOOLTIP_MENU_SETUP_MODE_UNICABLE_INDEPENDENT, TOOLTIP_MENU_SETUP_MODE_UNICABLE_SHARED,
        TOOLTIP_MENU_SETUP_MODE_UNICABLE_LEGACY, TOOLTIP_MENU_SETUP_MODE_STATIC, TOOLTIP_MENU_SETUP_MODE_STATIC_INDEPENDENT,
        TOOLTIP_MENU_SETUP_MODE_STATIC_LEGACY, TOOLTIP_MENU_SETUP_MODE_STATIC_SHARED, TOOLTIP_MENU_SETUP_INPUT_QUATTRO_ABCD,
        TOOLTIP_MENU_SETUP_INPUT_QUATTRO_A, TOOLTIP_MENU_SETUP_INPUT_QUATTRO_B, TOOLTIP_MENU_SETUP_INPUT_QUATTRO_C,
        TOOLTIP_MENU_SETUP_INPUT_QUATTRO_D, TOOLTIP_MENU_SETUP_INPUT_WIDEBAND_AB, TOOLTIP_MENU_SETUP_INPUT_WIDEBAND_CD,
        TOOLTIP_MENU_SETUP_LEGACY, TOOLTIP_MENU_SETUP_REMAP, TOOLTIP_MENU_SETUP_DLNB,
        TOOLTIP_MENU_HELP_F1, TOOLTIP_MENU_HELP_ABOUT,
        MENU_SETUP_DISH_ALIGNMENT, TOOLTIP_MENU_SETUP_DISH_ALIGNMENT
    }

    /// <summary>
    /// get(ICON) indexes s_signs and s_colors by the enum value. Both hold 22 entries in this order
    /// and must grow together.
    /// </summary>
    public enum ICON
    {
        BLANK, TICK, CROSS, WARNING, LOCK, UNLOCK, HELP, ZOOM_IN, ZOOM_OUT, PASTE, TABLE_EDIT, EDIT, ARROW_RETURN,
        ROW_ADD, ROW_DEL, BUTTON_ADD, BUTTON_DEL, BUTTON_EDIT, BUTTON_COPY, TABLE_IMPORT, DB_IMPORT, DB_EXPORT
    }

    public enum IMAGE
    {
        START
    }

    /// <summary>
    /// There is one text per STRING, in the enum's order. The &amp; marks the menu access key of
    /// the letter that follows it.
    /// </summary>
    private static readonly string[] s_strings = {
        "DiSEqC Programmer", "EN 50494", "EN 50607", "EN 50494 + EN 50607",
        "&Task", "&Create", "&Edit", "&File...", "&Device", "&Programmer",
        "T&est", "&Communication", "&User band", "&Status", "&Restore",
        "&Update...", "d&LNB", "Restore pro&grammer",
        "&Setup", "Unicable", "Unicable, independent outputs", "Unicable, shared outputs",
        "Unicable and legacy", "Static", "Static, independent outputs", "Static, shared outputs",
        "Static and legacy", "Quattro", "ABCD", "A",
        "B", "C", "D", "Wideband",
        "AB", "CD", "Legacy", "UB remapping", "dLNB DB update", "&Gain...",
        "&Debug", "&Console", "&Programmer", "Send &DSQ...", "&Generate script...", "&Run script...",
        "Generate &frame", "Self &test", "D&ump cfg...", "Update f&older...",
        "&Help", "&Help", "&About...",
        "Create a configuration for a chosen model", "Open a configuration file (.txt, .bin, .dsq)",
        "Read the configuration from the device", "Read the configuration kept in the programmer",
        "Test the communication with the device", "Test the user bands", "Show the device status",
        "Restore the device's factory configuration",
        "Update the device from a .dsq file", "dLNB", "Restore the programmer's defaults",
        "Show the traffic log", "Programmer settings", "Send a .dsq file unchecked", "Write the script command reference",
        "Run a script", "Build and send any frame", "Burn-in, long-term log and spectrum", "Save the device's configuration area",
        "Build the update folder",
        "Unicable outputs", "Each output has its own user bands", "The outputs share the user bands",
        "Unicable on one output, legacy on the other", "Static channels", "Each output has its own channels",
        "Static on one output, legacy on the other", "The outputs share the channels", "All four Quattro inputs",
        "Quattro input A", "Quattro input B", "Quattro input C",
        "Quattro input D", "Wideband inputs A and B", "Wideband inputs C and D",
        "Legacy output", "Remap the user bands", "Update the dLNB database",
        "Help on the current view", "About this program",
        "Dish alignment", "Dish alignment mode"
    };

    // Sign and colour of each ICON, in the enum's order.
    private static readonly string[] s_signs = {
        "", "\u2713", "\u2717", "!", "L", "U", "?", "+", "-", "P", "T", "E", "\u21B5",
        "+", "-", "+", "-", "E", "C", "I", "I", "X"
    };

    /// <summary>
    /// BLANK is Transparent, which makes tile return an empty bitmap.
    /// </summary>
    private static readonly Color[] s_colors = {
        Color.Transparent, Color.Green, Color.Red, Color.Orange, Color.DimGray, Color.SteelBlue, Color.RoyalBlue, Color.Teal,
        Color.Teal, Color.Peru, Color.SlateBlue, Color.SlateBlue, Color.Gray, Color.SeaGreen, Color.Firebrick, Color.SeaGreen,
        Color.Firebrick, Color.SlateBlue, Color.Peru, Color.DarkCyan, Color.DarkCyan, Color.DarkMagenta
    };

    /// <summary>
    /// Icons are drawn on first request and cached. Every caller gets the same Image instance, so
    /// disposing one would break the others.
    /// </summary>
    private Dictionary<ICON, Image> m_icons = new Dictionary<ICON, Image>();

    private Image m_start;

    public string get(STRING id)
    {
        return s_strings[(int)id];
    }

    public Image get(ICON id)
    {
        Image image;
        if (!m_icons.TryGetValue(id, out image)) {
            // Icons are 16×16 pixels with a 9-pixel sign.
            image = tile(16, 16, s_colors[(int)id], s_signs[(int)id], 9f);
            m_icons[id] = image;
        }
        return image;
    }

    public Image get(IMAGE id)
    {
        // IMAGE has a single member, so id is not consulted. The start picture is drawn once and
        // then reused.
        if (m_start == null)
            m_start = tile(480, 320, Color.MidnightBlue, get(STRING.PROGRAM_NAME), 20f);
        return m_start;
    }

    public Icon Icon
    {
        get { return SystemIcons.Application; }
    }

    private static Image tile(int width, int height, Color color, string sign, float size)
    {
        Bitmap bitmap = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bitmap)) {
            g.Clear(Color.Transparent);
            // A transparent colour yields a blank bitmap. The using block still disposes the
            // Graphics on this early return.
            if (color == Color.Transparent)
                return bitmap;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Brush brush = new SolidBrush(color))
                g.FillRectangle(brush, 1, 1, width - 2, height - 2);
            // The size is given in pixels, so it does not follow the screen's DPI.
            using (Font font = new Font(FontFamily.GenericSansSerif, size, FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat format = new StringFormat()) {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                // The sign is centred on the whole bitmap, not only on the filled area.
                g.DrawString(sign, font, Brushes.White, new RectangleF(0, 0, width, height), format);
            }
        }
        return bitmap;
    }
}
