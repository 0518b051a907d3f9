using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CDIHelpBubble
{
    /// <summary>
    /// The buttons a help bubble can offer.
    /// </summary>
    public enum DefaultButtons
    {
        None,
        Close
    }

    /// <summary>
    /// Raised when a link of the bubble's text is clicked. A handler that sets Handled keeps the
    /// bubble from opening the link itself.
    /// </summary>
    public class HelpBubbleEventArgs : EventArgs
    {
        public HelpBubbleEventArgs(string href)
        {
            this.HRef = href;
        }

        public string HRef { get; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// A borderless popup that shows a title and a small HTML text (b, font, br, hr and a href) near
    /// a point of the screen, on a gradient background, with an optional close button.
    /// </summary>
    public class HelpBubble : Form
    {
        public delegate void CloseButton_ClickedEventHandler(object sender, EventArgs e);

        public delegate void HyperLink_ClickedEventHandler(object sender, HelpBubbleEventArgs e);

        public event CloseButton_ClickedEventHandler CloseButton_Clicked;

        public event HyperLink_ClickedEventHandler HyperLink_Clicked;

        private readonly Label titleLabel = new Label { AutoSize = true, BackColor = Color.Transparent };
        private readonly LinkLabel bodyLabel = new LinkLabel { AutoSize = true, BackColor = Color.Transparent };
        private readonly Button closeButton = new Button { Text = "x", FlatStyle = FlatStyle.Flat, Size = new Size(20, 20) };

        public HelpBubble()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Padding = new Padding(6);
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, BackColor = Color.Transparent };
            var top = new FlowLayoutPanel { AutoSize = true, BackColor = Color.Transparent };
            top.Controls.Add(this.titleLabel);
            top.Controls.Add(this.closeButton);
            layout.Controls.Add(top);
            layout.Controls.Add(this.bodyLabel);
            this.Controls.Add(layout);
            this.closeButton.Click += (sender, e) => this.CloseButton_Clicked?.Invoke(this, EventArgs.Empty);
            this.bodyLabel.LinkClicked += this.BodyLabel_LinkClicked;
        }

        public Color BackColor1 { get; set; } = SystemColors.Info;

        public Color BackColor2 { get; set; } = Color.White;

        public DefaultButtons DefaultButton { get; set; }

        public LinearGradientMode Gradient { get; set; }

        public bool ShowShadow { get; set; }

        public Font TitleFont
        {
            get
            {
                return this.titleLabel.Font;
            }
            set
            {
                this.titleLabel.Font = value;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (this.ShowShadow)
                {
                    cp.ClassStyle |= 0x00020000; // CS_DROPSHADOW
                }
                return cp;
            }
        }

        /// <summary>
        /// Shows the bubble at a screen point with the given HTML text and title; showButtons offers
        /// the default button.
        /// </summary>
        public void Show(Point screenPoint, string text, string title, bool showButtons, IWin32Window owner)
        {
            this.titleLabel.Text = title;
            this.closeButton.Visible = showButtons && DefaultButtons.Close == this.DefaultButton;
            this.SetBody(text);
            this.Location = new Point(screenPoint.X + 12, screenPoint.Y + 12);
            if (!this.Visible)
            {
                this.Show(owner);
            }
            this.Invalidate();
        }

        /// <summary>
        /// Turns the HTML into plain lines: br starts a line, hr a ruled line, the other tags are
        /// dropped, entities are decoded, and every a href becomes a link of the label.
        /// </summary>
        private void SetBody(string html)
        {
            this.bodyLabel.Links.Clear();
            string text = Regex.Replace(html ?? string.Empty, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<hr\s*/?>", "\n――――――――――――\n", RegexOptions.IgnoreCase);
            var links = new System.Collections.Generic.List<Tuple<int, int, string>>();
            var plain = new System.Text.StringBuilder();
            foreach (Match m in Regex.Matches(text, @"<a\s+href=""([^""]*)""\s*>(.*?)</a>|<[^>]+>|[^<]+", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                if (m.Groups[1].Success)
                {
                    string label = System.Web.HttpUtility.HtmlDecode(m.Groups[2].Value);
                    links.Add(Tuple.Create(plain.Length, label.Length, m.Groups[1].Value));
                    plain.Append(label);
                }
                else if (!m.Value.StartsWith("<"))
                {
                    plain.Append(System.Web.HttpUtility.HtmlDecode(m.Value));
                }
            }
            this.bodyLabel.Text = plain.ToString();
            foreach (var link in links)
            {
                this.bodyLabel.Links.Add(link.Item1, link.Item2, link.Item3);
            }
        }

        private void BodyLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var args = new HelpBubbleEventArgs((string)e.Link.LinkData);
            this.HyperLink_Clicked?.Invoke(this, args);
            if (!args.Handled)
            {
                Process.Start(args.HRef);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (this.ClientRectangle.Width > 0 && this.ClientRectangle.Height > 0)
            {
                using (var brush = new LinearGradientBrush(this.ClientRectangle, this.BackColor1, this.BackColor2, this.Gradient))
                {
                    e.Graphics.FillRectangle(brush, this.ClientRectangle);
                }
            }
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.InfoText, ButtonBorderStyle.Solid);
        }
    }
}
