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

		public UltraToolTipManager()
		{
			toolTip.Popup += ToolTip_Popup;
		}

		public UltraToolTipManager(IContainer container)
			: this()
		{
			container?.Add(this);
		}

		/// <summary>The form or control whose controls get tooltips.</summary>
		public Control ContainingControl { get; set; }

		public ToolTipDisplayStyle DisplayStyle
		{
			get => toolTip.IsBalloon ? ToolTipDisplayStyle.BalloonTip : ToolTipDisplayStyle.Standard;
			set => toolTip.IsBalloon = value == ToolTipDisplayStyle.BalloonTip;
		}

		public bool CanExtend(object extendee) => extendee is Control;

		/// <summary>The tooltip of <paramref name="control"/> (a new, empty one the first time).</summary>
		public UltraToolTipInfo GetUltraToolTip(Control control)
		{
			if (!infos.TryGetValue(control, out UltraToolTipInfo info))
				SetUltraToolTip(control, info = new UltraToolTipInfo());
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
			switch (info.ToolTipImage)
			{
				case ToolTipImage.Info: toolTip.ToolTipIcon = ToolTipIcon.Info; break;
				case ToolTipImage.Warning: toolTip.ToolTipIcon = ToolTipIcon.Warning; break;
				case ToolTipImage.Error: toolTip.ToolTipIcon = ToolTipIcon.Error; break;
				default: toolTip.ToolTipIcon = ToolTipIcon.None; break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
