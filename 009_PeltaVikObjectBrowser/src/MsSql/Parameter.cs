/*
 * Wraps an SMO routine parameter. It adds the parameter's default value and builds a display name
 * from the name, the full data type and whether a default exists.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class Parameter : ParameterBase
    {
        /// <summary>
        /// The same object that is passed to ParameterBase, kept with its full type so that
        /// DefaultValue can be read.
        /// </summary>
        private readonly Microsoft.SqlServer.Management.Smo.Parameter smoParameter;

        [DisplayName("Default Value")]
        public virtual String DefaultValue
        {
            get
            {
                // A null parameter or an SmoException gives an empty string.
                try
                {
                    if (SMOParameter != null)
                    {
                        return SMOParameter.DefaultValue;
                    }
                }
                catch (SmoException)
                {
                }

                return string.Empty;
            }
        }

        [Browsable(false)]
        public virtual bool HasDefaultValue
        {
            get
            {
                try
                {
                    if (SMOParameter != null)
                    {
                        // Any non-empty default counts, so an empty-string default is treated the
                        // same as no default.
                        return DefaultValue.Length != 0;
                    }
                }
                catch (SmoException)
                {
                }

                return false;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.Parameter SMOParameter
        {
            get
            {
                return smoParameter;
            }
        }

        public Parameter(Microsoft.SqlServer.Management.Smo.Parameter smoParameter)
            : base(smoParameter)
        {
            this.smoParameter = smoParameter;
        }

        protected override void UpdateDisplayName()
        {
            // The opening parenthesis is written here and closed by the appended suffix. Name
            // "@id" with type "int" and no default gives "@id (int, No default)", and with a
            // default gives "@id (int, Default)".
            System.Text.StringBuilder SBDisplayName = new System.Text.StringBuilder(string.Format("{0} (", Name));

            // This is the text cached by ParameterBase's LocalRefresh, which sets it before
            // calling this method.
            SBDisplayName.Append(FullDataType);

            if (HasDefaultValue)
            {
                SBDisplayName.Append(", Default)");
            }
            else
            {
                SBDisplayName.Append(", No default)");
            }

            SetDisplayName(SBDisplayName.ToString());
        }
    }
}
