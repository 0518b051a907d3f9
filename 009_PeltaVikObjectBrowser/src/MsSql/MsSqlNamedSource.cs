/*
 * Caches the name of a named SMO object for a tree node and reports that the node can script
 * create and drop. The constructor and every four-flag refresh go through LocalRefresh. In order,
 * it removes dynamic items, refreshes the SMO object, runs the base refresh, reads the name again
 * and last rebuilds the display name, so the display name is built from the name just read.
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
    public abstract class MsSqlNamedSource : MsSqlSource
    {
        private readonly NamedSmoObject namedSmoObject;

        [Browsable(false)]
        public override bool CanScriptCreate
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        public override bool CanScriptDrop
        {
            get
            {
                return true;
            }
        }

        private String name = string.Empty;
        public override string Name
        {
            get
            {
                return name;
            }
            // Setting the name does nothing here. Subclasses such as IndexKey perform the rename
            // against SMO.
            set
            {
                //Rename is handled in derived classes
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual NamedSmoObject NamedSmoObject
        {
            get
            {
                return namedSmoObject;
            }
        }

        public MsSqlNamedSource(NamedSmoObject namedSmoObject)
            : this(null, namedSmoObject)
        {
        }

        public MsSqlNamedSource(Server server, NamedSmoObject namedSmoObject)
            : base(server, namedSmoObject)
        {
            this.namedSmoObject = namedSmoObject;

            // With every flag false, construction only caches the name. There is no SMO refresh,
            // no base refresh and no display-name update.
            LocalRefresh(false, false, false, false);
        }

        /// <summary>
        /// Replaces MsSqlSource's four-flag refresh. MsSqlSource's version is still reached through
        /// LocalRefresh when callBaseRefresh is set.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }

        private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            if (removeDynamicItems)
            {
                RemoveDynamicItems();
            }

            // The SMO object is refreshed before the name is read, so the name comes from the
            // server's current state.
            if (refreshSMOObject)
            {
                RefreshSMOObject();
            }

            if (callBaseRefresh)
            {
                // The later flags are false because the items were already removed and the SMO
                // object already refreshed above, and the display name is updated below.
                base.Refresh(callBaseRefresh, false, false, false);
            }

            // With no SMO object, the name keeps its previous value, which starts as empty.
            if (NamedSmoObject != null)
            {
                try
                {
                    name = NamedSmoObject.Name;
                }
                catch (SmoException)
                {
                    // A failed read leaves an empty name instead of throwing out of the refresh.
                    name = string.Empty;
                }
            }

            if (updateDisplayName)
            {
                UpdateDisplayName();
            }
        }
    }
}
