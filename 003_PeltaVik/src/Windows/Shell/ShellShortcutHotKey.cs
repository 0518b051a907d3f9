/*
 * Shortcut hotkeys in the form used by IShellLink.SetHotkey. The high byte holds modifier bits
 * (Shift 0x01, Ctrl 0x02, Alt 0x04), and the low byte holds the virtual-key code, which for digits
 * and letters equals their ASCII code. Only Ctrl+Shift and Ctrl+Alt combinations with a digit or a
 * letter are listed.
 */
namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Hot key combinations that can be assigned to a Shell shortcut.
    /// </summary>
    public enum ShellShortcutHotKey : ushort
    {
        /// <summary>
        /// Zero clears the hotkey; it is also the default value of the enum.
        /// </summary>
        None = 0x0000,
        /// <summary>
        /// The high byte 0x03 is Ctrl 0x02 | Shift 0x01; for example, 0x0330 is Ctrl+Shift+0
        /// because 0x30 is the key code of 0.
        /// </summary>
        CtrlShift0 = 0x0330,
        CtrlShift1 = 0x0331,
        CtrlShift2 = 0x0332,
        CtrlShift3 = 0x0333,
        CtrlShift4 = 0x0334,
        CtrlShift5 = 0x0335,
        CtrlShift6 = 0x0336,
        CtrlShift7 = 0x0337,
        CtrlShift8 = 0x0338,
        CtrlShift9 = 0x0339,
        CtrlShiftA = 0x0341,
        CtrlShiftB = 0x0342,
        CtrlShiftC = 0x0343,
        CtrlShiftD = 0x0344,
        CtrlShiftE = 0x0345,
        CtrlShiftF = 0x0346,
        CtrlShiftG = 0x0347,
        CtrlShiftH = 0x0348,
        CtrlShiftI = 0x0349,
        CtrlShiftJ = 0x034A,
        CtrlShiftK = 0x034B,
        CtrlShiftL = 0x034C,
        CtrlShiftM = 0x034D,
        CtrlShiftN = 0x034E,
        CtrlShiftO = 0x034F,
        CtrlShiftP = 0x0350,
        CtrlShiftQ = 0x0351,
        CtrlShiftR = 0x0352,
        CtrlShiftS = 0x0353,
        CtrlShiftT = 0x0354,
        CtrlShiftU = 0x0355,
        CtrlShiftV = 0x0356,
        CtrlShiftW = 0x0357,
        CtrlShiftX = 0x0358,
        CtrlShiftY = 0x0359,
        CtrlShiftZ = 0x035A,
        /// <summary>
        /// The high byte 0x06 is Ctrl 0x02 | Alt 0x04; for example, 0x0641 is Ctrl+Alt+A because
        /// 0x41 is the key code of A.
        /// </summary>
        CtrlAlt0 = 0x0630,
        CtrlAlt1 = 0x0631,
        CtrlAlt2 = 0x0632,
        CtrlAlt3 = 0x0633,
        CtrlAlt4 = 0x0634,
        CtrlAlt5 = 0x0635,
        CtrlAlt6 = 0x0636,
        CtrlAlt7 = 0x0637,
        CtrlAlt8 = 0x0638,
        CtrlAlt9 = 0x0639,
        CtrlAltA = 0x0641,
        CtrlAltB = 0x0642,
        CtrlAltC = 0x0643,
        CtrlAltD = 0x0644,
        CtrlAltE = 0x0645,
        CtrlAltF = 0x0646,
        CtrlAltG = 0x0647,
        CtrlAltH = 0x0648,
        CtrlAltI = 0x0649,
        CtrlAltJ = 0x064A,
        CtrlAltK = 0x064B,
        CtrlAltL = 0x064C,
        CtrlAltM = 0x064D,
        CtrlAltN = 0x064E,
        CtrlAltO = 0x064F,
        CtrlAltP = 0x0650,
        CtrlAltQ = 0x0651,
        CtrlAltR = 0x0652,
        CtrlAltS = 0x0653,
        CtrlAltT = 0x0654,
        CtrlAltU = 0x0655,
        CtrlAltV = 0x0656,
        CtrlAltW = 0x0657,
        CtrlAltX = 0x0658,
        CtrlAltY = 0x0659,
        CtrlAltZ = 0x065A
    }
}
