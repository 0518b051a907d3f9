/*
 * Holds the application's general preferences (tool-window docking behaviour, start-up and
 * appearance flags, and three string histories with the newest entry first) and exposes them
 * through a static Instance that CreateInstance loads from GeneralSettings.xml or builds with
 * defaults. Every property setter stores a value only when it differs from the current one, then
 * calls OnSettingsChanged. The Reset and ShouldSerialize method pairs agree on each default, so a
 * value counts as worth saving only when it differs from what Reset restores. The history lists
 * are fixed objects whose contents are replaced or edited in place. GetInfragisticsAnimationSpeed
 * turns the stored -5..5 speed into the docking library's enumeration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win.UltraWinDock;
using PeltaVik.Collections.Generic;
using PeltaVik.Configuration;

namespace PeltaVik.Combine
{
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssemblyAttribute("PeltaVik.Combine.XmlSerializers")]
    [SettingsBitmap(typeof(GeneralSettings))]
    public class GeneralSettings : Settings
    {
        // Singleton
        private static GeneralSettings instance;
        /// <summary>
        /// The same name is returned by FileName and passed to Load by CreateInstance.
        /// </summary>
        private static readonly string fileName = "GeneralSettings.xml";

        /// <summary>
        /// Field initializers are the defaults. They match what each Reset method sets and what
        /// each ShouldSerialize method treats as not worth saving. animationSpeed and
        /// autoHideActiveToolOnly rely on the implicit zero and false.
        /// </summary>
        private bool animateToolWindows = true;

        private int animationSpeed;
        private bool autoHideActiveToolOnly;
        private bool closeActiveToolOnly = true;
        /// <summary>
        /// The three lists are readonly, so the same List objects live as long as the instance.
        /// Getters hand them out directly and setters copy into them.
        /// </summary>
        private readonly List<string> findHistory = new List<string>();
        private readonly List<string> recentFilesHistory = new List<string>();
        private readonly List<string> recentPackagesHistory = new List<string>();
        private bool showSplashScreen = true;
        private bool useTabbedDocuments = true;

        public override string DisplayName
        {
            get { return "General"; }
        }

        public override string FileName
        {
            get { return fileName; }
        }

        public override bool ShowInOptions
        {
            get { return true; }
        }

        [Category("Tool Window Behavior")]
        [Description("Indicates whether the tool windows should slide open and closed when unpinned.")]
        [DisplayName("Animate Tool Windows")]
        public bool AnimateToolWindows
        {
            get { return animateToolWindows; }
            set
            {
                if (value != animateToolWindows)
                {
                    animateToolWindows = value;
                    OnSettingsChanged();
                }
            }
        }

        [Category("Tool Window Behavior")]
        [Description(
            "Indicates the speed at which the tool windows should slide open and closed when unpinned. Valid values range from -5 to 5."
            )]
        [DisplayName("Animation Speed")]
        public int AnimationSpeed
        {
            get { return animationSpeed; }
            set
            {
                // The incoming value goes through MathEx.Range with bounds -5 and 5. The result,
                // not the raw value, is compared and stored, and GetInfragisticsAnimationSpeed
                // maps exactly this range.
                int result = MathEx.Range(value, -5, 5);

                if (result != animationSpeed)
                {
                    animationSpeed = result;
                    OnSettingsChanged();
                }
            }
        }

        [Category("Tool Window Behavior")]
        [Description(
            "Indicates whether the auto-hide button will only affect the active tool window or all tool windows in the given group."
            )]
        [DisplayName("Auto Hide Active Tool Only")]
        public bool AutoHideActiveToolOnly
        {
            get { return autoHideActiveToolOnly; }
            set
            {
                if (value != autoHideActiveToolOnly)
                {
                    autoHideActiveToolOnly = value;
                    OnSettingsChanged();
                }
            }
        }

        [Category("Tool Window Behavior")]
        [Description(
            "Indicates whether the close button will only affect the active tool window or all tool windows in the given group."
            )]
        [DisplayName("Close Active Tool Only")]
        public bool CloseActiveToolOnly
        {
            get { return closeActiveToolOnly; }
            set
            {
                if (value != closeActiveToolOnly)
                {
                    closeActiveToolOnly = value;
                    OnSettingsChanged();
                }
            }
        }

        [Browsable(false)]
        public List<string> FindHistory
        {
            get { return findHistory; }
            set
            {
                // The setter keeps the existing list object: it clears it and copies the new items
                // in, so callers holding the list from the getter see the change. Assigning null
                // leaves the list empty rather than null. No event fires when ListEx reports the
                // lists equal.
                if (!ListEx<string>.Equals(findHistory, value))
                {
                    findHistory.Clear();
                    if (value != null)
                        findHistory.AddRange(value);
                    OnSettingsChanged();
                }
            }
        }

        [Browsable(false)]
        public List<string> RecentFilesHistory
        {
            get { return recentFilesHistory; }
            set
            {
                // Same copy-into-place rule as FindHistory.
                if (!ListEx<string>.Equals(recentFilesHistory, value))
                {
                    recentFilesHistory.Clear();
                    if (value != null)
                        recentFilesHistory.AddRange(value);
                    OnSettingsChanged();
                }
            }
        }

        [Browsable(false)]
        public List<string> RecentPackagesHistory
        {
            get { return recentPackagesHistory; }
            set
            {
                // Same copy-into-place rule as FindHistory.
                if (!ListEx<string>.Equals(recentPackagesHistory, value))
                {
                    recentPackagesHistory.Clear();
                    if (value != null)
                        recentPackagesHistory.AddRange(value);
                    OnSettingsChanged();
                }
            }
        }

        [Category("Start-up")]
        [Description("Indicates whether Combine should display the splash screen during startup.")]
        [DisplayName("Show Splash Screen")]
        public bool ShowSplashScreen
        {
            get { return showSplashScreen; }
            set
            {
                if (value != showSplashScreen)
                {
                    showSplashScreen = value;
                    OnSettingsChanged();
                }
            }
        }

        [Category("Appearance")]
        [Description("Indicates whether Combine should display open documents using tabs.")]
        [DisplayName("Use Tabbed Documents")]
        public bool UseTabbedDocuments
        {
            get { return useTabbedDocuments; }
            set
            {
                if (value != useTabbedDocuments)
                {
                    useTabbedDocuments = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Creates the shared instance on first access. Once it is set, it is returned without
        /// taking the lock.
        /// </summary>
        public static GeneralSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    CreateInstance();
                }
                return instance;
            }
        }

        /// <summary>
        /// Creates a new instance of singleton object if there is not creted before
        /// </summary>
        public static void CreateInstance()
        {
            lock (typeof (GeneralSettings))
            {
                bool isNew = false;
                // Load runs only when no instance exists yet. A later call after success changes
                // nothing, since isNew stays false.
                if (instance == null)
                {
                    instance = Load(fileName, typeof (GeneralSettings)) as GeneralSettings;
                    isNew = true;
                }
                // If Load returned null or an object that is not a GeneralSettings, the as cast
                // yields null and a default-valued instance is used instead.
                if (instance == null)
                {
                    instance = new GeneralSettings();
                    isNew = true;
                }
                // Only a newly made instance gets AutoSaveEnabled and is added to Items, so the
                // instance is registered once.
                if (isNew && instance != null)
                {
                    instance.AutoSaveEnabled = true;
                    Items.Add(instance);
                }
            }
        }

        /// <summary>
        /// Gets whether this object requires serialization
        /// </summary>
        public bool ShouldSerialize()
        {
            // Stops at the first setting that differs from its default. It returns false only when
            // every value equals what its Reset method would set, for example all defaults with
            // empty histories.
            return (ShouldSerializeAnimateToolWindows() ||
                    ShouldSerializeAnimationSpeed() ||
                    ShouldSerializeAutoHideActiveToolOnly() ||
                    ShouldSerializeCloseActiveToolOnly() ||
                    ShouldSerializeFindHistory() ||
                    ShouldSerializeRecentFilesHistory() ||
                    ShouldSerializeRecentPackagesHistory() ||
                    ShouldSerializeShowSplashScreen() ||
                    ShouldSerializeUseTabbedDocuments()
                    );
        }

        /// <summary>
        /// Example: with history [b, A, c], adding "a" first removes "A" (the match ignores case),
        /// then inserts "a" at index 0, giving [a, b, c].
        /// </summary>
        public void AddToFindHistory(string str)
        {
            // Null or empty search text is ignored without raising a change.
            if (String.IsNullOrEmpty(str))
                return;

            // The removal passes false so that only the single OnSettingsChanged at the end fires.
            // The list is edited through the getter, so the setter's own event is not involved.
            RemoveFromFindHistory(str, false);
            FindHistory.Insert(0, str);
            // Trimming after the insert keeps at most ten entries, dropping the oldest from the
            // end.
            EnforceFindHistorySize();

            OnSettingsChanged();
        }

        /// <summary>
        /// Same steps as AddToFindHistory: remove any case-insensitive match, insert at the front,
        /// trim to ten, then raise one change event. A file added again moves to the top rather
        /// than appearing twice.
        /// </summary>
        public void AddToRecentFilesHistory(string fileName)
        {
            RemoveFromRecentFilesHistory(fileName, false);
            RecentFilesHistory.Insert(0, fileName);
            EnforceRecentFilesHistorySize();

            OnSettingsChanged();
        }

        /// <summary>
        /// Same ordering as AddToRecentFilesHistory, applied to the package list.
        /// </summary>
        public void AddToRecentPackagesHistory(string fileName)
        {
            RemoveFromRecentPackagesHistory(fileName, false);
            RecentPackagesHistory.Insert(0, fileName);
            EnforceRecentPackagesHistorySize();

            OnSettingsChanged();
        }

        /// <summary>
        /// Negative values select faster animations and positive ones slower, with 0 as Normal. For
        /// example, a stored 2 yields Slow. Any value outside -5..5 falls through to Normal.
        /// </summary>
        public AnimationSpeed GetInfragisticsAnimationSpeed()
        {
            switch (AnimationSpeed)
            {
                case -5:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.Instant;
                case -4:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.UltraFast;
                case -3:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.VeryFast;
                case -2:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.Fast;
                case -1:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.FastFast;
                case 0:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.Normal;
                case 1:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.FastSlow;
                case 2:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.Slow;
                case 3:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.VerySlow;
                case 4:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.UltraSlow;
                case 5:
                    return Infragistics.Win.UltraWinDock.AnimationSpeed.SuperSlow;
            }
            return Infragistics.Win.UltraWinDock.AnimationSpeed.Normal;
        }

        /// <summary>
        /// Public removals pass true, so OnSettingsChanged fires only if at least one entry was
        /// removed.
        /// </summary>
        public void RemoveFromFindHistory(string str)
        {
            RemoveFromFindHistory(str, true);
        }

        public void RemoveFromRecentFilesHistory(string fileName)
        {
            RemoveFromRecentFilesHistory(fileName, true);
        }

        public void RemoveFromRecentPackagesHistory(string fileName)
        {
            RemoveFromRecentPackagesHistory(fileName, true);
        }

        /// <summary>
        /// Each Reset goes through its property setter, so a change event fires only when the value
        /// actually differs from the default.
        /// </summary>
        public void ResetAnimateToolWindows()
        {
            AnimateToolWindows = true;
        }

        public void ResetAnimationSpeed()
        {
            AnimationSpeed = 0;
        }

        public void ResetAutoHideActiveToolOnly()
        {
            AutoHideActiveToolOnly = false;
        }

        public void ResetCloseActiveToolOnly()
        {
            CloseActiveToolOnly = true;
        }

        /// <summary>
        /// Assigning an empty list goes through the setter, which clears the existing list in place
        /// rather than replacing it.
        /// </summary>
        public void ResetFindHistory()
        {
            FindHistory = new List<string>();
        }

        public void ResetRecentFilesHistory()
        {
            RecentFilesHistory = new List<string>();
        }

        public void ResetRecentPackagesHistory()
        {
            RecentPackagesHistory = new List<string>();
        }

        public void ResetShowSplashScreen()
        {
            ShowSplashScreen = true;
        }

        public void ResetUseTabbedDocuments()
        {
            UseTabbedDocuments = true;
        }

        /// <summary>
        /// Each ShouldSerialize method returns true exactly when its property differs from the
        /// default its Reset method restores. The names follow the component-model
        /// ShouldSerializeX/ResetX pattern, which is looked up by property name.
        /// </summary>
        public bool ShouldSerializeAnimateToolWindows()
        {
            return !AnimateToolWindows;
        }

        public bool ShouldSerializeAnimationSpeed()
        {
            return AnimationSpeed != 0;
        }

        public bool ShouldSerializeAutoHideActiveToolOnly()
        {
            return AutoHideActiveToolOnly;
        }

        public bool ShouldSerializeCloseActiveToolOnly()
        {
            return !CloseActiveToolOnly;
        }

        /// <summary>
        /// Only a non-empty list counts as differing from the empty default.
        /// </summary>
        public bool ShouldSerializeFindHistory()
        {
            return (FindHistory != null && FindHistory.Count > 0);
        }

        public bool ShouldSerializeRecentFilesHistory()
        {
            return (RecentFilesHistory != null && RecentFilesHistory.Count > 0);
        }

        public bool ShouldSerializeRecentPackagesHistory()
        {
            return (RecentPackagesHistory != null && RecentPackagesHistory.Count > 0);
        }

        public bool ShouldSerializeShowSplashScreen()
        {
            return !ShowSplashScreen;
        }

        public bool ShouldSerializeUseTabbedDocuments()
        {
            return !UseTabbedDocuments;
        }

        /// <summary>
        /// Walks from the end toward the start so that RemoveAt does not shift entries still to be
        /// checked. It removes every case-insensitive match, not just the first; for example, [x,
        /// X, y] with "x" leaves [y].
        /// </summary>
        protected void RemoveFromFindHistory(string str, bool fireChangedEvent)
        {
            bool found = false;
            for (int i = FindHistory.Count - 1; i >= 0; i--)
            {
                string cur = FindHistory[i];
                if (String.Compare(str, cur, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    FindHistory.RemoveAt(i);
                    found = true;
                }
            }
            // The Add methods pass false because they raise their own event after inserting.
            if (found && fireChangedEvent)
                OnSettingsChanged();
        }

        /// <summary>
        /// Same backward, all-match removal as RemoveFromFindHistory.
        /// </summary>
        protected void RemoveFromRecentFilesHistory(string fileName, bool fireChangedEvent)
        {
            bool found = false;
            for (int i = RecentFilesHistory.Count - 1; i >= 0; i--)
            {
                string cur = RecentFilesHistory[i];
                if (String.Compare(fileName, cur, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    RecentFilesHistory.RemoveAt(i);
                    found = true;
                }
            }
            if (found && fireChangedEvent)
                OnSettingsChanged();
        }

        /// <summary>
        /// Same backward, all-match removal as RemoveFromFindHistory.
        /// </summary>
        protected void RemoveFromRecentPackagesHistory(string fileName, bool fireChangedEvent)
        {
            bool found = false;
            for (int i = RecentPackagesHistory.Count - 1; i >= 0; i--)
            {
                string cur = RecentPackagesHistory[i];
                if (String.Compare(fileName, cur, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    RecentPackagesHistory.RemoveAt(i);
                    found = true;
                }
            }
            if (found && fireChangedEvent)
                OnSettingsChanged();
        }

        /// <summary>
        /// Drops entries from the end, where the oldest items sit, until at most ten remain. For
        /// example, 11 entries after an insert lose the last one.
        /// </summary>
        private void EnforceFindHistorySize()
        {
            while (FindHistory.Count > 10)
            {
                FindHistory.RemoveAt(FindHistory.Count - 1);
            }
        }

        /// <summary>
        /// Same ten-entry limit as the find history, trimming the oldest files first.
        /// </summary>
        private void EnforceRecentFilesHistorySize()
        {
            while (RecentFilesHistory.Count > 10)
            {
                RecentFilesHistory.RemoveAt(RecentFilesHistory.Count - 1);
            }
        }

        /// <summary>
        /// Same ten-entry limit as the find history, trimming the oldest packages first.
        /// </summary>
        private void EnforceRecentPackagesHistorySize()
        {
            while (RecentPackagesHistory.Count > 10)
            {
                RecentPackagesHistory.RemoveAt(RecentPackagesHistory.Count - 1);
            }
        }
    }
}
