/*
 * Adds what keys backed by an SMO index have in common: a rename that passes through before/after
 * name events, a delete that drops the index, and read-only file group, fill factor and clustered
 * values. All of these read the same SMOIndex. Each one does nothing or returns a default (empty
 * string, 0, false) when that index is null.
 */
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public abstract class IndexKey : Key
    {
        /// <summary>
        /// The same object that is passed to the base as a NamedSmoObject, kept with its Index type
        /// so that Rename, Drop, FileGroup and FillFactor need no cast.
        /// </summary>
        private readonly Microsoft.SqlServer.Management.Smo.Index smoIndex;

        [Browsable(false)]
        public override bool CanDelete
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        public override bool CanRename
        {
            get
            {
                return true;
            }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // Null becomes empty and surrounding spaces are removed, so " Orders_PK " and
                // "Orders_PK" count as the same name and cause no rename.
                String NewName = value ?? String.Empty;
                NewName = NewName.Trim();

                if (SMOIndex != null && NewName != SMOIndex.Name)
                {
                    // Listeners can cancel the change or replace the name. The rename uses
                    // e.NewName rather than NewName, so a new name set by a handler is the one
                    // applied.
                    BeforeNameChangedEventArgs e = new BeforeNameChangedEventArgs(SMOIndex.Name, NewName, ValidateResult.Valid);
                    OnBeforeNameChanged(e);

                    //Rename allowed?
                    if (!e.Cancel)
                    {
                        SMOIndex.Rename(e.NewName);

                        // The getter returns the name that MsSqlNamedSource caches, and that name
                        // is read from SMO again only in its LocalRefresh, so a refresh has to
                        // follow the rename for the new name to show.
                        Refresh();
                        OnAfterNameChanged();
                        Modified = true;
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.Index SMOIndex
        {
            get
            {
                return smoIndex;
            }
        }

        [DisplayName("File Group")]
        public String FileGroup
        {
            get
            {
                if (SMOIndex != null)
                {
                    return SMOIndex.FileGroup;
                }

                return String.Empty;
            }
        }

        [DisplayName("Fill Factor")]
        public byte FillFactor
        {
            get
            {
                if (SMOIndex != null)
                {
                    return SMOIndex.FillFactor;
                }

                return 0;
            }
        }

        [DisplayName("Is Clustered")]
        public bool IsClustered
        {
            get
            {
                return SMOIndex != null && SMOIndex.IsClustered;
            }
        }

        public IndexKey(Microsoft.SqlServer.Management.Smo.Index smoIndex)
            : base(smoIndex)
        {
            this.smoIndex = smoIndex;
        }

        public override void Delete()
        {
            if (SMOIndex != null)
            {
                SMOIndex.Drop();
            }
        }
    }
}
