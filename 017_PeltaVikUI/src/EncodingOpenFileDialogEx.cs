/*
 * Adds an encoding picker to the standard open-file dialog by hooking its window messages. When
 * the dialog initializes, the hook grows the dialog, creates a label and a drop-down list of
 * encodings below the file-type controls, and preselects the entry matching Encoding. When the
 * user confirms a file, the chosen list index is mapped back to an Encoding, or null for the
 * optional "Default" entry. On destroy the created windows are released. Callers set Encoding and
 * IncludeDefaultEncoding before showing the dialog and read Encoding afterwards.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using PeltaVik.Text;
using PeltaVik.Windows;

namespace PeltaVik.UI
{
  /// <summary>
  /// A file selection dialog that allows the user to select an encoding.
  /// </summary>
  public class EncodingOpenFileDialogEx : OpenFileDialogEx
  {
    /// <summary>
    /// Notification code compared against the header of each Notify message; only this code causes
    /// the encoding selection to be read.
    /// </summary>
    const int CDN_FILEOK = -606;
    /// <summary>
    /// Extra height, in pixels, added to the dialog so the new label and combo box fit below the
    /// existing controls.
    /// </summary>
    const int EncodingSpace = 32;
    const int FileTypeLabelId = 1089;
    const int FileTypeComboId = 1136;
    const int ReadOnlyCheckBoxId = 1040;
    /// <summary>
    /// Vertical gaps, in pixels, between existing controls and the new label, the combo box and the
    /// moved read-only checkbox respectively.
    /// </summary>
    const int LabelOffset = 13;
    const int ComboAlignOffset = 6;
    const int ReadOnlyOffset = 13;

    /// <summary>
    /// Handles of the windows this class creates; zero means not yet created or already destroyed,
    /// and the Notify branch relies on that to skip its work.
    /// </summary>
    IntPtr comboHandle = IntPtr.Zero;
    IntPtr labelHandle = IntPtr.Zero;

    [Category("Behavior")]
    [DefaultValue(true)]
    [Description("Indicates the selected encoding, if null then the \"Default\" encoding will be selected. If there is no default encoding, then the first valid encoding will be used.")]
    public Encoding Encoding { get; set; }

    [Category("Behavior")]
    [DefaultValue(true)]
    [Description("Indicates whether the string \"Default\" should be included in the list of encodings.")]
    public bool IncludeDefaultEncoding { get; set; }

    /// <summary>
    /// Restores the base defaults plus this class's own: no preselected encoding and the "Default"
    /// entry shown.
    /// </summary>
    public override void Reset()
    {
      base.Reset();

      Encoding = null;

      IncludeDefaultEncoding = true;
    }

    /// <summary>
    /// Runs the base hook first and adds its own handling only when the base returned zero, so a
    /// message the base consumes never reaches the encoding logic.
    /// </summary>
    protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
    {
      IntPtr res = base.HookProc(hWnd, msg, wparam, lparam);
      if (IntPtr.Zero == res)
      {
        switch (msg)
        {
          // Destroys the created label and combo and clears the fields, so a later Notify or a
          // reused dialog never touches stale handles.
          case (int)WindowMessages.Destroy:
            if (IntPtr.Zero != comboHandle)
            {
              Win32Api.DestroyWindow(comboHandle);
            }
            comboHandle = IntPtr.Zero;

            if (IntPtr.Zero != labelHandle)
            {
              Win32Api.DestroyWindow(labelHandle);
            }
            labelHandle = IntPtr.Zero;

            break;

          case (int)WindowMessages.Notify:
            {
              if (IntPtr.Zero != comboHandle)
              {
                // The lparam of a Notify message is read as an OFNOTIFY so its notification code
                // can be checked.
                Win32Api.OFNOTIFY notify = (Win32Api.OFNOTIFY)Marshal.PtrToStructure(lparam, typeof(Win32Api.OFNOTIFY));
                if (CDN_FILEOK == notify.hdr_code)
                {
                  IntPtr res2 = Win32Api.SendMessage(new HandleRef(null, comboHandle), WindowMessages.ComboGetCurSel, IntPtr.Zero, IntPtr.Zero);

                  int selected = (int)res2;

                  // With "Default" present the list is shifted by one: for entries Default, A, B,
                  // C, index 0 yields null and index 2 yields EncodingEx.GetEncoding(1).
                  if (IncludeDefaultEncoding)
                  {
                    Encoding = (0 == selected) ? null : EncodingEx.GetEncoding(selected - 1);
                  }
                  else
                  {
                    Encoding = EncodingEx.GetEncoding(selected);
                  }
                }
              }
            }

            break;

          case (int)WindowMessages.InitDialog:
            {
              // The hook receives a child dialog, so the file dialog that owns the standard
              // controls is its parent.
              IntPtr dlg = Win32Api.GetParent(new HandleRef(null, hWnd));

              // Make the dialog larger so that we can show our extra info on the dialog
              Win32Api.RECT dlgbox;
              dlgbox = new Win32Api.RECT();
              Win32Api.GetWindowRect(new HandleRef(null, dlg), ref dlgbox);

              // Keeps position and width and adds only EncodingSpace to the height.
              Win32Api.SetWindowPos(
                  new HandleRef(null, dlg), Win32Api.NullHandleRef,
                  dlgbox.left, dlgbox.top,
                  dlgbox.right - dlgbox.left, dlgbox.bottom - dlgbox.top + EncodingSpace,
                  SetWindowPosFlags.NoZOrder
                  );

              // Find the void space in the dialog where we can align our encoding selector

              IntPtr space = Win32Api.GetDlgItem(dlg, FileTypeLabelId);
              Win32Api.RECT spacepos = new Win32Api.RECT();
              Win32Api.GetWindowRect(new HandleRef(null, space), ref spacepos);

              // Places the label LabelOffset pixels below the file-type label and converts to
              // dialog client coordinates, which a child window's position needs; a label bottom
              // of 413 gives screen y 426.
              Win32Api.POINT labelpos = new Win32Api.POINT();
              labelpos.x = spacepos.left;
              labelpos.y = spacepos.bottom + LabelOffset;
              Win32Api.ScreenToClient(new HandleRef(null, dlg), labelpos);

              // The label copies the width and height of the file-type label.
              labelHandle = Win32Api.CreateWindowEx(
                  0, "STATIC", "fileEncodingLabel",
                  WindowStyles.TabStop | WindowStyles.Child | WindowStyles.Visible,
                  labelpos.x, labelpos.y, spacepos.right - spacepos.left, spacepos.bottom - spacepos.top,
                  new HandleRef(null, dlg), Win32Api.NullHandleRef, Win32Api.NullHandleRef, null
                  );

              Win32Api.SetWindowText(labelHandle, "&Encoding:");

              // find a valid font to use
              IntPtr fonthandle = Win32Api.SendMessage(new HandleRef(null, space), WindowMessages.GetFont, IntPtr.Zero, IntPtr.Zero);
              // Reuses the file-type label's font so the new controls match the dialog instead of
              // drawing in the system font.
              Win32Api.SendMessage(new HandleRef(null, labelHandle), WindowMessages.SetFont, fonthandle, IntPtr.Zero);


              // Find the void space in the dialog where we can align our encoding selector
              IntPtr space2 = Win32Api.GetDlgItem(dlg, FileTypeComboId);
              Win32Api.RECT spacepos2 = new Win32Api.RECT();
              Win32Api.GetWindowRect(new HandleRef(null, space2), ref spacepos2);

              Win32Api.POINT labelpos2 = new Win32Api.POINT();
              labelpos2.x = spacepos2.left;
              // The combo goes ComboAlignOffset pixels below the file-type combo and copies its
              // size.
              labelpos2.y = spacepos2.bottom + ComboAlignOffset;
              Win32Api.ScreenToClient(new HandleRef(null, dlg), labelpos2);

              // Create the combobox
              comboHandle = Win32Api.CreateWindowEx(
                  0, "ComboBox", "fileEncodingCombo",
                  WindowStyles.TabStop | WindowStyles.Child | WindowStyles.Visible
                  | WindowStyles.ComboHasStrings | WindowStyles.ComboDropDownList,
                  labelpos2.x, labelpos2.y, spacepos2.right - spacepos2.left, spacepos2.bottom - spacepos2.top,
                  new HandleRef(null, dlg), Win32Api.NullHandleRef, Win32Api.NullHandleRef, null
                  );

              Win32Api.SendMessage(new HandleRef(null, comboHandle), WindowMessages.SetFont, fonthandle, IntPtr.Zero);

              // selection stays 0 when Encoding is null or matches no name, so the first entry,
              // "Default" or the first encoding, is preselected; count is the index the next added
              // string receives.
              int selection = 0;
              int count = 0;

              if (IncludeDefaultEncoding)
              {
                Win32Api.SendMessage(new HandleRef(null, comboHandle), WindowMessages.ComboAddString, IntPtr.Zero, "Default");
                ++count;
              }

              string encodingname = string.Empty;
              if (null != Encoding)
              {
                encodingname = Encoding.EncodingName;
              }

              foreach (string name in EncodingEx.EncodingNames)
              {
                Win32Api.SendMessage(new HandleRef(null, comboHandle), WindowMessages.ComboAddString, IntPtr.Zero, name);
                // Matches EncodingName against each list name ignoring case; if several match, the
                // last one wins, and count already includes the "Default" offset.
                if ((0 != encodingname.Length) && (0 == string.Compare(encodingname, name, true)))
                {
                  selection = count;
                }
                ++count;
              }

              Win32Api.SendMessage(new HandleRef(null, comboHandle), WindowMessages.ComboSetCurSel, new IntPtr(selection), IntPtr.Zero);

              // The read-only checkbox is moved to the combo's left edge, ReadOnlyOffset pixels
              // below the combo's bottom, keeping its size, so it does not overlap the new
              // controls.
              if (ShowReadOnly)
              {
                IntPtr space3 = Win32Api.GetDlgItem(dlg, ReadOnlyCheckBoxId);
                // Move the read-only checkbox down
                Win32Api.SetWindowPos(
                    new HandleRef(null, space3), Win32Api.NullHandleRef,
                    labelpos2.x, labelpos2.y + (spacepos2.bottom - spacepos2.top) + ReadOnlyOffset,
                    0, 0,
                    SetWindowPosFlags.NoZOrder | SetWindowPosFlags.NoSize | SetWindowPosFlags.NoActivate
                    );
              }
            }

            break;
        }
      }
      // Returns the base result unchanged; this class's handling never alters it.
      return res;
    }
  }
}
