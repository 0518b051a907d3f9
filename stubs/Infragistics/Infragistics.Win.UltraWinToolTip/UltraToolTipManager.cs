// Stands in for Infragistics.Win.UltraWinToolTip.UltraToolTipManager: gives controls tooltips with a
// title and an icon (UltraToolTipInfo), shown by a System.Windows.Forms.ToolTip.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
	[ProvideProperty("UltraToolTip", typeof(Control))]
	public partial class UltraToolTipManager : Component, IExtenderProvider
	{
		readonly ToolTip toolTip = new ToolTip();
		readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();

		public UltraToolTipManager(IContainer container)
		{
			toolTip.Popup += ToolTip_Popup;
			container?.Add(this);
		}

		/// <summary>The form or control whose controls get tooltips.</summary>
		public Control ContainingControl { get; set; }

		/// <summary>The look of the tooltips (Standard: the system's tooltip).</summary>
		public ToolTipDisplayStyle DisplayStyle { get; set; }

		public bool CanExtend(object extendee) => extendee is Control;

		public UltraToolTipInfo GetUltraToolTip(Control control)
		{
			infos.TryGetValue(control, out UltraToolTipInfo info);
			return info;
		}

		public void SetUltraToolTip(Control control, UltraToolTipInfo info)
		{
			if (infos.TryGetValue(control, out UltraToolTipInfo old))
				old.Changed -= Info_Changed;
			infos[control] = info;
			if (info != null)
				info.Changed += Info_Changed;
			Show(control, info);
		}

		void Info_Changed(object sender, System.EventArgs e)
		{
			foreach (KeyValuePair<Control, UltraToolTipInfo> pair in infos)
				if (pair.Value == sender)
				{
					Show(pair.Key, pair.Value);
					break;
				}
		}

		void Show(Control control, UltraToolTipInfo info)
		{
			bool shown = info != null && info.Enabled != DefaultableBoolean.False && !string.IsNullOrEmpty(info.ToolTipText);
			toolTip.SetToolTip(control, shown ? info.ToolTipText : null);
		}

		/// <summary>Puts the title and icon of the control about to show its tooltip on the ToolTip.</summary>
		void ToolTip_Popup(object sender, PopupEventArgs e)
		{
			if (e.AssociatedControl == null || !infos.TryGetValue(e.AssociatedControl, out UltraToolTipInfo info) || info == null)
				return;
			toolTip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
			toolTip.ToolTipIcon = info.ToolTipImage == ToolTipImage.Info ? ToolTipIcon.Info : ToolTipIcon.None;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
