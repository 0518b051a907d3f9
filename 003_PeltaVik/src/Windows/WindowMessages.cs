using System;

namespace PeltaVik.Windows
{
	/// <summary>
	/// Standard Windows Messages.
	/// </summary>
	[Flags]
	public enum WindowMessages : uint
	{
		/// <summary>
		/// WM_NULL
		/// </summary>
		Null = 0x0,
		/// <summary>
		/// WM_CREATE
		/// </summary>
		Create = 0x1,
		/// <summary>
		/// WM_DESTROY
		/// </summary>
		Destroy = 0x2,
		/// <summary>
		/// WM_MOVE
		/// </summary>
		Move = 0x3,
		/// <summary>
		/// WM_SIZE
		/// </summary>
		Size = 0x5,
		/// <summary>
		/// WM_ACTIVATE
		/// </summary>
		Activate = 0x6,
		/// <summary>
		/// WM_SETFOCUS
		/// </summary>
		SetFocus = 0x7,
		/// <summary>
		/// WM_KILLFOCUS
		/// </summary>
		KillFocus = 0x8,
		/// <summary>
		/// WM_ENABLE
		/// </summary>
		Enable = 0xA,
		/// <summary>
		/// WM_SETREDRAW
		/// </summary>
		SetReDraw = 0xB,
		/// <summary>
		/// WM_SETTEXT
		/// </summary>
		SetText = 0xC,
		/// <summary>
		/// WM_GETTEXT
		/// </summary>
		GetText = 0xD,
		/// <summary>
		/// WM_GETTEXTLENGTH
		/// </summary>
		GetTextLength = 0xE,
		/// <summary>
		/// WM_PAINT
		/// </summary>
		Paint = 0xF,
		/// <summary>
		/// WM_CLOSE
		/// </summary>
		Close = 0x10,
		/// <summary>
		/// WM_QUERYENDSESSION
		/// </summary>
		QueryEndSession = 0x11,
		/// <summary>
		/// WM_QUERYOPEN
		/// </summary>
		QueryOpen = 0x13,
		/// <summary>
		/// WM_ENDSESSION
		/// </summary>
		EndSession = 0x16,
		/// <summary>
		/// WM_QUIT
		/// </summary>
		Quit = 0x12,
		/// <summary>
		/// WM_ERASEBKGND
		/// </summary>
		EraseBackGround = 0x14,
		/// <summary>
		/// WM_SYSCOLORCHANGE
		/// </summary>
		SystemColorChange = 0x15,
		/// <summary>
		/// WM_SHOWWINDOW
		/// </summary>
		ShowWindow = 0x18,
		/// <summary>
		/// WM_WININICHANGE
		/// </summary>
		WindowsIniChange = 0x1A,
		/// <summary>
		/// WM_SETTINGCHANGE
		/// </summary>
		SettingChange = 0x1A,
		/// <summary>
		/// WM_DEVMODECHANGE
		/// </summary>
		DevModeChange = 0x1B,
		/// <summary>
		/// WM_ACTIVATEAPP
		/// </summary>
		ActivateApplication = 0x1C,
		/// <summary>
		/// WM_FONTCHANGE
		/// </summary>
		FontChange = 0x1D,
		/// <summary>
		/// WM_TIMECHANGE
		/// </summary>
		TimeChange = 0x1E,
		/// <summary>
		/// WM_CANCELMODE
		/// </summary>
		CancelMode = 0x1F,
		/// <summary>
		/// WM_SETCURSOR
		/// </summary>
		SetCursor = 0x20,
		/// <summary>
		/// WM_MOUSEACTIVATE
		/// </summary>
		MouseActivate = 0x21,
		/// <summary>
		/// WM_CHILDACTIVATE
		/// </summary>
		ChildActivate = 0x22,
		/// <summary>
		/// WM_QUEUESYNC
		/// </summary>
		QueueSync = 0x23,
		/// <summary>
		/// WM_GETMINMAXINFO
		/// </summary>
		GetMinMaxInfo = 0x24,
		/// <summary>
		/// WM_SETFONT
		/// </summary>
		SetFont = 0x30,
		/// <summary>
		/// WM_GETFONT
		/// </summary>
		GetFont = 0x31,
		/// <summary>
		/// WM_NOTIFY
		/// </summary>
		Notify = 0x4E,
		/// <summary>
		/// WM_INITDIALOG
		/// </summary>
		InitDialog = 0x110,
		/// <summary>
		/// WM_USER
		/// </summary>
		User = 0x400,
		/// <summary>
		/// BM_GETCHECK
		/// </summary>
		ButtonGetCheck = 0x00F0,
		/// <summary>
		/// BM_SETCHECK
		/// </summary>
		ButtonSetCheck = 0x00F1,
		/// <summary>
		/// CB_ADDSTRING
		/// </summary>
		ComboAddString = 0x143,
		/// <summary>
		/// CB_SETCURSEL
		/// </summary>
		ComboSetCurSel = 0x14E,
		/// <summary>
		/// CB_GETCURSEL
		/// </summary>
		ComboGetCurSel = 0x147,
		/// <summary>
		/// CDM_GETSPEC
		/// </summary>
		CommonDialogGetSpec = WindowMessages.User + 100, // CDM_FIRST
		/// <summary>
		/// CDM_GETFILEPATH
		/// </summary>
		CommonDialogGetFilePath = WindowMessages.CommonDialogGetSpec + 1,
		/// <summary>
		/// CDM_GETFOLDERPATH
		/// </summary>
		CommonDialogGetFolderPath = WindowMessages.CommonDialogGetSpec + 2,
		/// <summary>
		/// CDM_GETFOLDERIDLIST
		/// </summary>
		CommonDialogGetFolderIDList = WindowMessages.CommonDialogGetSpec + 3,
		/// <summary>
		/// CDM_SETCONTROLTEXT
		/// </summary>
		CommonDialogSetControlText = WindowMessages.CommonDialogGetSpec + 4,
		/// <summary>
		/// CDM_HIDECONTROL
		/// </summary>
		CommonDialogHideControl = WindowMessages.CommonDialogGetSpec + 5,
		/// <summary>
		/// CDM_SETDEFEXT
		/// </summary>
		CommonDialogSetDefExt = WindowMessages.CommonDialogGetSpec + 6
	} // enum
} // namespace
