/*
 * Window style bits for creating child controls. General styles sit in the high word, and button
 * and combo box styles sit in the low bits.
 */
using System;

namespace PeltaVik.Windows
{
    /// <summary>
    /// Defines window styles.
    /// </summary>
    [Flags]
    public enum WindowStyles : uint
    {
        TabStop = 0x00010000,
        Visible = 0x10000000,
        Child = 0x40000000,
        /// <summary>
        /// Button types 0x0 to 0xB are numbers, not bits: ButtonCheckBox | ButtonRadioButton gives
        /// 0x6, which is ButtonAuto3State. Zero values match any style in HasFlag.
        /// </summary>
        ButtonPushButton = 0x00000000,
        ButtonDefPushButton = 0x00000001,
        ButtonCheckBox = 0x00000002,
        ButtonAutoCheckBox = 0x00000003,
        ButtonRadioButton = 0x00000004,
        Button3State = 0x00000005,
        ButtonAuto3State = 0x00000006,
        ButtonGroupBox = 0x00000007,
        ButtonAutoRadioButton = 0x00000009,
        ButtonOwnerDraw = 0x0000000B,
        ButtonLeftText = 0x00000020,
        ButtonText = 0x00000000,
        ButtonLeft = 0x00000100,
        ButtonRight = 0x00000200,
        ButtonCenter = 0x00000300,
        ButtonTop = 0x00000400,
        ButtonBottom = 0x00000800,
        ButtonVCenter = 0x00000C00,
        ButtonPushLike = 0x00001000,
        ButtonMultiLine = 0x00002000,
        ButtonNotify = 0x00004000,
        ButtonRightButton = ButtonLeftText,
        /// <summary>
        /// Uses the same low bits as ButtonAutoCheckBox; which meaning applies depends on the class
        /// of the control.
        /// </summary>
        ComboDropDownList = 0x0003,
        ComboHasStrings = 0x0200
    }
}
