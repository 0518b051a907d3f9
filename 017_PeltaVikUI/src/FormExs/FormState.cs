/*
 * Holds a form's position, size, window state and a list of string key/value pairs so they can be
 * written out with XmlSerializer and applied back later. SaveState copies the form's state into
 * the object, then lets a form that implements IPersistFormState add its own values. RestoreState
 * reverses this, but skips position and size when the stored top-left corner is off screen. A
 * Minimized state is stored and returned as Normal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PeltaVik.UI.FormExs
{
    [Serializable, XmlSerializerAssembly("PeltaVik.UI.XmlSerializers")]
    public class FormState
    {
        private Point location = Point.Empty;
        private string name = String.Empty;
        private Size size = Size.Empty;
        private FormWindowState windowState = FormWindowState.Normal;
        private List<ValueEntry> values;

        #region Properties
        public Point Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public Size Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        public FormWindowState WindowState
        {
            get { return (this.windowState == FormWindowState.Minimized ? FormWindowState.Normal : this.windowState); }
            set { this.windowState = (value == FormWindowState.Minimized ? FormWindowState.Normal : value); }
        }

        public List<ValueEntry> Values
        {
            // Creates the list on first read, so Values never returns null; after ResetValues
            // clears the field, the next read starts a new empty list.
            get { return this.values ?? (this.values = new List<ValueEntry>()); }
            set { this.values = value; }
        }
        #endregion

        /// <summary>
        /// Helper methods for adding and retrieving current status values
        /// </summary>
        public void AddValue(String key, String value)
        {
            // An existing key has its value replaced, so keys added through this method stay
            // unique.
            foreach (var valueEntry in this.Values)
            {
                if (key == valueEntry.Key)
                {
                    valueEntry.Value = value;
                    return;
                }
            }
            var ve = new ValueEntry
                {
                    Key=key, Value=value
                };
            this.Values.Add(ve);
        }

        public String GetValue(String key)
        {
            foreach (var valueEntry in this.Values)
            {
                if (key == valueEntry.Key)
                {
                    return valueEntry.Value;
                }
            }
            // A missing key yields an empty string rather than null, so callers cannot tell it
            // apart from a key stored as empty.
            return String.Empty;
        }

        public class ValueEntry
        {
            public String Key { get; set; }
            public String Value { get; set; }
        }

        public void ResetValues()
        {
            this.values = null;
        }

        public void RestoreState(Form form, bool restoreLocation)
        {
            if (!this.PositionIsOffScreen())
            {
                if (restoreLocation)
                {
                    form.Location = this.Location;
                    // Switching to Manual makes the assigned Location take effect instead of
                    // letting the system choose the position when the form is shown.
                    if (FormStartPosition.WindowsDefaultLocation == form.StartPosition)
                    {
                        form.StartPosition = FormStartPosition.Manual;
                    }
                }
                Size size = this.Size;
                // A zero minimum means no limit, so only nonzero minimums clamp the stored size;
                // for example, a stored 300x200 with minimum 400x0 becomes 400x200.
                if (form.MinimumSize.Width != 0)
                {
                    if (size.Width < form.MinimumSize.Width)
                    {
                        size.Width = form.MinimumSize.Width;
                    }
                }
                if (form.MinimumSize.Height != 0)
                {
                    if (size.Height < form.MinimumSize.Height)
                    {
                        size.Height = form.MinimumSize.Height;
                    }
                }
                form.Size = size;
            }
            // Applied even when position and size were skipped, and before the form reads its own
            // values.
            form.WindowState = this.WindowState;
            var persist = form as IPersistFormState;
            if (persist != null)
            {
                persist.RestoreFormState(this);
            }
        }

        public void SaveState(Form form, bool saveLocation)
        {
            if (saveLocation)
            {
                this.Location = form.Location;
            }
            this.WindowState = form.WindowState;
            this.Size = form.Size;
            var persist = form as IPersistFormState;
            if (persist != null)
            {
                persist.SaveFormState(this);
            }
        }

        public bool ShouldSerializeValues()
        {
            // XmlSerializer finds this method through the ShouldSerialize<Property> naming
            // pattern, so an empty list is left out of the XML.
            return this.Values != null && this.Values.Count != 0;
        }

        /// <summary>
        ///  Position is off screen if the top left corner lies left of or above the working areas of all connected screens
        /// </summary>
        private bool PositionIsOffScreen()
        {
            // Starting at Int32.MaxValue lets the first screen set both minimums; for example,
            // working areas at (-1920,0) and (0,0) give left -1920 and top 0, so a stored location
            // of (-2000,50) counts as off screen.
            int left = Int32.MaxValue;
            int top = Int32.MaxValue;
            foreach (Screen display in Screen.AllScreens)
            {
                left = Math.Min(left, display.WorkingArea.Left);
                top = Math.Min(top, display.WorkingArea.Top);

            }
            if (this.Location.X < left)
                return true;
            if (this.Location.Y < top)
                return true;

            return false;
        }
    }
}
