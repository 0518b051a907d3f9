/*
 * Persisted settings for the object browser, mostly a list of recently used server names capped at
 * ten, with the newest name at the end. Instance loads the settings from an XML file on first use.
 * If the load returns nothing, it creates an empty object instead, turns on auto-save, and
 * registers the object in Settings.Items. AddToServerHistory keeps the list free of
 * case-insensitive duplicates, and ShouldSerialize tells whether there is anything worth writing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

using PeltaVik;
using PeltaVik.Collections.Generic;
using PeltaVik.Configuration;
using PeltaVik.ObjectBrowser;

namespace PeltaVik.ObjectBrowser.UI
{
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [Serializable()]
    public class ObjectBrowserUISettings : Settings
    {
        public ObjectBrowserUISettings()
        {
        }
        /// <summary>
        /// The list object is never replaced. The setter and the helper methods only change its
        /// contents.
        /// </summary>
        private readonly List<string> serverHistory = new List<string>();

        #region Settings
        public override string DisplayName
        {
            get { return "Object Browser"; }
        }
        const string fileName = @"ObjectBrowserUISettings.xml";
        public override string FileName
        {
            get { return fileName; }
        }
        public override bool ShowInOptions
        {
            get { return false; }
        }
        #endregion

        #region ServerHistory
        [Browsable(false)]
        public List<string> ServerHistory
        {
            get
            {
                return this.serverHistory;
            }
            set
            {
                // Assigning a list with the same contents does nothing. Otherwise the contents are
                // copied in (null just clears the list) and a settings change is raised.
                if (!ListEx<string>.Equals(this.serverHistory, value))
                {
                    this.serverHistory.Clear();
                    if (value != null)
                    {
                        this.serverHistory.AddRange(value);
                    }
                    OnSettingsChanged();
                }
            }
        }
        #endregion

        private static ObjectBrowserUISettings instance;
        public static ObjectBrowserUISettings Instance
        {
            // After the first creation the fast path returns instance without taking the lock.
            // CreateInstance checks again under the lock.
            get { return instance ?? CreateInstance(); }
        }
        protected static ObjectBrowserUISettings CreateInstance()
        {
            // The lock serialises first-time creation, so at most one object is loaded and
            // registered even when several threads call at once.
            lock (typeof(ObjectBrowserUISettings))
            {
                bool bAdd = false;
                if (instance == null)
                {
                    instance = Settings.Load(fileName, typeof(ObjectBrowserUISettings), null) as ObjectBrowserUISettings;
                    bAdd = true;
                }
                // Covers the case where Load returns null or something other than
                // ObjectBrowserUISettings.
                if (instance == null)
                {
                    instance = new ObjectBrowserUISettings();
                    bAdd = true;
                }
                // bAdd is true only when this call created the instance, so auto-save and
                // registration in Settings.Items happen once.
                if (bAdd && instance != null)
                {
                    instance.AutoSaveEnabled = true;
                    Settings.Items.Add(instance);
                }
            }
            return instance;
        }


        #region Default Serialize
        public bool ShouldSerialize()
        {
            return this.ShouldSerializeServerHistory();
        }

        #endregion
        #region ServerHistory
        public void AddToServerHistory(string serverName)
        {
            // Removes any existing entry that matches while ignoring case, then appends the name
            // at the end. For example, with ten entries that include "SRV1", adding "srv1" leaves
            // ten entries with "srv1" last.
            this.ServerHistory.RemoveAll(
                delegate(string s) { return string.Equals(s, serverName, StringComparison.OrdinalIgnoreCase); }
                );
            this.ServerHistory.Add(serverName);
            // A brand-new name added to a full list makes eleven entries, and the loop then drops
            // the oldest entry at index 0. OnSettingsChanged is raised even when the order stays
            // the same.
            while (this.ServerHistory.Count > 10)
            {
                this.ServerHistory.RemoveAt(0);
            }
            OnSettingsChanged();
        }
        public void ResetServerHistory()
        {
            // Goes through the setter, so no change is raised when the list is already empty.
            this.ServerHistory = new List<string>();
        }
        public bool ShouldSerializeServerHistory()
        {
            // The history is written only when it has entries.
            return this.ServerHistory == null || this.ServerHistory.Count > 0;
        }
        #endregion
	}
}
