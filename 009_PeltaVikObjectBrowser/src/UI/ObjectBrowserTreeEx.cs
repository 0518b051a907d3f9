/*
 * Shows database source objects in a tree and drives scripting, deleting, connecting and
 * refreshing from whatever nodes are selected. Every Can* property and action method resolves
 * nodes to sources through GetSource, where null means the node has no source. Create and drop
 * scripts come from a Scripter run over the named sources. The other scripts join each source's
 * own text, separated by GO batch lines. The constructor installs a sort comparer, and
 * OnPropertyChanged restores it if it is cleared when Sort changes; the scripter event handlers
 * switch the cursor on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Microsoft.SqlServer.MessageBox;
using PeltaVik.Containers;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

namespace PeltaVik.ObjectBrowser.UI
{
    public class ObjectBrowserTreeEx : ObjectBaseTreeEx
    {
        #region Private Structure

        /// <summary>
        /// These delegate types match the scripter event handlers, so a handler raised off the UI
        /// thread can re-post itself through BeginInvoke.
        /// </summary>
        private delegate void scripter_AfterScriptingDelegate(object sender, AfterScriptingEventArgs e);

        private delegate void scripter_BeforeScriptingDelegate(object sender, BeforeScriptingEventArgs e);

        #endregion

        #region Public Properties

        #region CanDelete

        /// <summary>
        /// True only with a non-empty selection in which every node either has no source or has a
        /// source whose CanDelete is true. Sourceless nodes never block the result. Example: one
        /// node with a null source plus one deletable source gives true; an empty selection gives
        /// false.
        /// </summary>
        [Browsable(false)]
        public override bool CanDelete
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().Select(GetSource).All(source => null == source || source.CanDelete))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanRename

        /// <summary>
        /// Stricter than CanDelete: exactly one node must be selected, and it must have a source. A
        /// single sourceless node gives false.
        /// </summary>
        [Browsable(false)]
        public override bool CanRename
        {
            get
            {
                if (1 == SelectedNodes.Count)
                {
                    SourceObjectBase source = GetSource(SelectedNodes[0]);
                    if (null != source && source.CanRename)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanConnect

        /// <summary>
        /// Only MsSqlSource sources can veto. A node with no source, or with a source of another
        /// type, passes the check, so the result is false only when some MsSqlSource reports
        /// CanConnect false.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanConnect
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().All(node =>
                        {
                            MsSqlSource source;
                            return null == (source = GetSource(node) as MsSqlSource) || source.CanConnect;
                        }))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanDisconnect

        /// <summary>
        /// Same rule as CanConnect, checked against each MsSqlSource's CanDisconnect.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanDisconnect
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().All(node =>
                        {
                            MsSqlSource source;
                            return null == (source = GetSource(node) as MsSqlSource) || source.CanDisconnect;
                        }))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanScriptCreate

        /// <summary>
        /// Every selected node must resolve to an MsSqlNamedSource; any other node, sourceless ones
        /// included, makes this false. This matches ScriptCreate, which passes only named sources
        /// to the Scripter.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanScriptCreate
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().Select(node => GetSource(node) as MsSqlNamedSource).All(source => null != source))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanScriptDelete

        [Browsable(false)]
        public virtual bool CanScriptDelete
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().Select(GetSource).All(source => null == source || source.CanScriptDelete))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanScriptDrop

        /// <summary>
        /// Same condition as CanScriptCreate, written as a type test. A null source fails the is
        /// check, so sourceless nodes also give false here.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanScriptDrop
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().All(node => GetSource(node) is MsSqlNamedSource))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanScriptExecute

        /// <summary>
        /// Same pattern as CanDelete: sourceless nodes pass, and ScriptExecute skips them when it
        /// builds text.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanScriptExecute
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().Select(GetSource).All(source => null == source || source.CanScriptExecute))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanScriptInsert

        /// <summary>
        /// Same pattern as CanDelete, using CanScriptInsert; ScriptInsert likewise skips sources
        /// that refuse.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanScriptInsert
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().Select(GetSource).All(source => null == source || source.CanScriptInsert))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanScriptSelect

        /// <summary>
        /// Same pattern as CanDelete, using CanScriptSelect; ScriptSelect likewise skips sources
        /// that refuse.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanScriptSelect
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().Select(GetSource).All(source => null == source || source.CanScriptSelect))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region CanScriptUpdate

        /// <summary>
        /// Same pattern as CanDelete, using CanScriptUpdate; ScriptUpdate likewise skips sources
        /// that refuse.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanScriptUpdate
        {
            get
            {
                if (0 < SelectedNodes.Count)
                {
                    if (SelectedNodes.Cast<UltraTreeNode>().Select(GetSource).All(source => null == source || source.CanScriptUpdate))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// The comparer is assigned before Sort is set, so the OnPropertyChanged fallback finds a
        /// comparer already present during construction.
        /// </summary>
        public ObjectBrowserTreeEx()
        {
            InitializeComponent();

            this.ImageSetName = "ObjectBrowserTreeEx";
            this.UseStoreManager = false;
            this.Override.SortComparer = new ObjectBrowserTreeExSortComparer();
            this.Override.Sort = SortType.Ascending;
        }

        #endregion

        #region Initialize Methods

        #region InitializeComponent

        /// <summary>
        /// Container created by InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #endregion

        #region Public Methods

        #region GetSource

        /// <summary>
        /// Returns null for any node that is not an ObjectBaseTreeNodeEx, or whose ObjectBase is
        /// not a SourceObjectBase. Every Can* check and Script* method treats that null as "no
        /// source".
        /// </summary>
        public static SourceObjectBase GetSource(UltraTreeNode node)
        {
            ObjectBaseTreeNodeEx treeNode;
            if (null == (treeNode = node as ObjectBaseTreeNodeEx))
            {
                return null;
            }
            return treeNode.ObjectBase as SourceObjectBase;
        }

        #endregion

        #region CreateTreeNode

        /// <summary>
        /// The argument is ignored, and each node built here is an ObjectBrowserTreeNodeEx. That is
        /// the only node type the sort comparer orders; any other pair compares as equal.
        /// </summary>
        protected override ObjectBaseTreeNodeEx CreateTreeNode(ObjectBase o)
        {
            return new ObjectBrowserTreeNodeEx();
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// When the Sort property changes and the comparer has been set to null, the comparer is
        /// put back before the base class handles the change, so that sort runs with the
        /// source-based ordering.
        /// </summary>
        protected override void OnPropertyChanged(Infragistics.Win.PropertyChangedEventArgs e)
        {
            if (PropertyIds.Sort == (PropertyIds)e.ChangeInfo.PropId && null == this.Override.SortComparer)
            {
                this.Override.SortComparer = new ObjectBrowserTreeExSortComparer();
            }
            base.OnPropertyChanged(e);
        }

        #endregion

        #region ScriptCreate

        /// <summary>
        /// Collects the selected MsSqlNamedSource objects, skipping all other nodes, and takes the
        /// server from the first one found. The Scripter produces one combined Create script, and
        /// the text of each result is concatenated in order. Returns an empty string when nothing
        /// is selected or scripting fails.
        /// </summary>
        public virtual string ScriptCreate()
        {
            if (0 < SelectedNodes.Count)
            {
                List<MsSqlNamedSource> sources = new List<MsSqlNamedSource>();
                Server server = null;
                foreach (UltraTreeNode node in SelectedNodes)
                {
                    MsSqlNamedSource source;
                    if (null != (source = GetSource(node) as MsSqlNamedSource))
                    {
                        sources.Add(source);
                        if (null == server)
                        {
                            server = source.Server;
                        }
                    }
                }

                // The settings come from Clone() of the shared instance, and only that result is
                // switched to Create with a single script.
                ScriptSettings settings = ScriptSettings.Instance.Clone() as ScriptSettings;
                settings.ScriptingType = ScriptingType.Create;
                settings.CreateSingleScript = true;

                Scripter scripter = new Scripter();
                scripter.AfterScripting += this.scripter_AfterScripting;
                scripter.BeforeScripting += this.scripter_BeforeScripting;
                // On failure the method returns an empty string. Any exception is shown by
                // scripter_AfterScripting, which receives it in its event args.
                bool success = scripter.Script(server, sources, settings);
                if (success)
                {
                    StringBuilder sb = new StringBuilder(100);
                    foreach (ScriptResult result in scripter.Scripts)
                    {
                        sb.Append(result.Script);
                    }
                    return sb.ToString();
                }
            }
            return string.Empty;
        }

        #endregion

        #region ScriptDelete

        /// <summary>
        /// Appends the delete script of each source that allows it, with a GO batch line between
        /// scripts but not before the first. Example: two eligible sources give "s1", blank line,
        /// "GO", blank line, "s2", blank line. If the selection has no eligible source, the result
        /// is empty even though nodes are selected.
        /// </summary>
        public virtual string ScriptDelete()
        {
            if (0 < SelectedNodes.Count)
            {
                StringBuilder sb = new StringBuilder(100);
                bool first = true;
                foreach (UltraTreeNode node in SelectedNodes)
                {
                    SourceObjectBase source = GetSource(node);
                    if (null != source && source.CanScriptDelete)
                    {
                        if (!first)
                        {
                            sb.AppendLine("GO");
                            sb.AppendLine();
                        }
                        else
                        {
                            first = false;
                        }
                        sb.AppendLine(source.ScriptDelete());
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        #endregion

        #region ScriptDrop

        /// <summary>
        /// Same flow as ScriptCreate, except the cloned settings request Drop scripts.
        /// </summary>
        public virtual string ScriptDrop()
        {
            if (0 < SelectedNodes.Count)
            {
                List<MsSqlNamedSource> sources = new List<MsSqlNamedSource>();
                Server server = null;
                foreach (UltraTreeNode node in SelectedNodes)
                {
                    MsSqlNamedSource source;
                    if (null != (source = GetSource(node) as MsSqlNamedSource))
                    {
                        sources.Add(source);
                        if (null == server)
                        {
                            server = source.Server;
                        }
                    }
                }

                ScriptSettings settings = ScriptSettings.Instance.Clone() as ScriptSettings;
                settings.ScriptingType = ScriptingType.Drop;
                settings.CreateSingleScript = true;

                Scripter scripter = new Scripter();
                scripter.AfterScripting += this.scripter_AfterScripting;
                scripter.BeforeScripting += this.scripter_BeforeScripting;
                bool success = scripter.Script(server, sources, settings);
                if (success)
                {
                    StringBuilder sb = new StringBuilder(100);
                    foreach (ScriptResult result in scripter.Scripts)
                    {
                        sb.Append(result.Script);
                    }
                    return sb.ToString();
                }
            }
            return string.Empty;
        }

        #endregion

        #region ScriptExecute

        /// <summary>
        /// Same joining rule as ScriptDelete, using each source's CanScriptExecute and
        /// ScriptExecute.
        /// </summary>
        public virtual string ScriptExecute()
        {
            if (0 < SelectedNodes.Count)
            {
                StringBuilder sb = new StringBuilder(100);
                bool first = true;
                foreach (UltraTreeNode node in SelectedNodes)
                {
                    SourceObjectBase source = GetSource(node);
                    if (null != source && source.CanScriptExecute)
                    {
                        if (!first)
                        {
                            sb.AppendLine("GO");
                            sb.AppendLine();
                        }
                        else
                        {
                            first = false;
                        }
                        sb.AppendLine(source.ScriptExecute());
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        #endregion

        #region ScriptInsert

        /// <summary>
        /// Same joining rule as ScriptDelete, using each source's CanScriptInsert and ScriptInsert.
        /// </summary>
        public virtual string ScriptInsert()
        {
            if (0 < SelectedNodes.Count)
            {
                StringBuilder sb = new StringBuilder(100);
                bool first = true;
                foreach (UltraTreeNode node in SelectedNodes)
                {
                    SourceObjectBase source = GetSource(node);
                    if (null != source && source.CanScriptInsert)
                    {
                        if (!first)
                        {
                            sb.AppendLine("GO");
                            sb.AppendLine();
                        }
                        else
                        {
                            first = false;
                        }
                        sb.AppendLine(source.ScriptInsert());
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        #endregion

        #region ScriptSelect

        /// <summary>
        /// Same joining rule as ScriptDelete, using each source's CanScriptSelect and ScriptSelect.
        /// </summary>
        public virtual string ScriptSelect()
        {
            if (0 < SelectedNodes.Count)
            {
                StringBuilder sb = new StringBuilder(100);
                bool first = true;
                foreach (UltraTreeNode node in SelectedNodes)
                {
                    SourceObjectBase source = GetSource(node);
                    if (null != source && source.CanScriptSelect)
                    {
                        if (!first)
                        {
                            sb.AppendLine("GO");
                            sb.AppendLine();
                        }
                        else
                        {
                            first = false;
                        }
                        sb.AppendLine(source.ScriptSelect());
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        #endregion

        #region ScriptUpdate

        /// <summary>
        /// Same joining rule as ScriptDelete, using each source's CanScriptUpdate and ScriptUpdate.
        /// </summary>
        public virtual string ScriptUpdate()
        {
            if (0 < SelectedNodes.Count)
            {
                StringBuilder sb = new StringBuilder(100);
                bool first = true;
                foreach (UltraTreeNode node in SelectedNodes)
                {
                    SourceObjectBase source = GetSource(node);
                    if (null != source && source.CanScriptUpdate)
                    {
                        if (!first)
                        {
                            sb.AppendLine("GO");
                            sb.AppendLine();
                        }
                        else
                        {
                            first = false;
                        }
                        sb.AppendLine(source.ScriptUpdate());
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        #endregion

        #region DeleteSelectedSourceObjectBases

        /// <summary>
        /// Deletes each selected deletable source and removes its node only after Delete returns
        /// without throwing. A failure shows a message box, and the loop goes on with the remaining
        /// nodes.
        /// </summary>
        public void DeleteSelectedSourceObjectBases()
        {
            if (0 < SelectedNodes.Count)
            {
                bool cannotDelete = false;
                // Walking from the last index down keeps the indices of nodes not yet visited
                // valid if removing a node shrinks SelectedNodes.
                for (int i = SelectedNodes.Count - 1; 0 <= i; i--)
                {
                    ObjectBaseTreeNodeEx node = SelectedNodes[i] as ObjectBaseTreeNodeEx;
                    if (null != node)
                    {
                        SourceObjectBase source = node.ObjectBase as SourceObjectBase;
                        try
                        {
                            if (null != source && source.CanDelete)
                            {
                                source.Delete();
                                node.Remove();
                            }
                        }
                        catch (Exception ex)
                        {
                            new ExceptionMessageBox(ex) { Caption = "Could Not Delete Object" }.Show(this);
                            cannotDelete = true;
                        }
                    }
                }
                // After any failure, the parent of the first still-selected node reloads its
                // dynamic items so the tree matches the server again.
                if (cannotDelete)
                {
                    (SelectedNodes[0].Parent as ObjectBaseTreeNodeEx)?.RefreshDynamicItems();
                }
            }
        }

        #endregion

        #region GetFirstDatabaseInfo

        /// <summary>
        /// Walks the selection in order, skips sourceless nodes, and returns the first non-null
        /// GetDatabaseInfo result. Because LINQ is lazy, GetDatabaseInfo is called only up to that
        /// match. Returns null for an empty selection or when no source supplies info.
        /// </summary>
        public MsSqlDatabaseInfo GetFirstDatabaseInfo()
        {
            if (0 >= SelectedNodes.Count)
            {
                return null;
            }

            return SelectedNodes.Cast<UltraTreeNode>().Select(GetSource).Where(source => null != source).Select(source => source.GetDatabaseInfo()).FirstOrDefault(dbInfo => null != dbInfo);
        }

        #endregion

        #region RefreshSelectedNodes

        /// <summary>
        /// Any label edit is ended before nodes are rebuilt. Each selected node reloads its dynamic
        /// items, or the whole tree reloads when nothing is selected. Exceptions are shown in a
        /// message box instead of propagating.
        /// </summary>
        public void RefreshSelectedNodes()
        {
            try
            {
                this.EndLabelEdit();
                if (0 != SelectedNodes.Count)
                {
                    foreach (UltraTreeNode node in SelectedNodes)
                    {
                        (node as ObjectBaseTreeNodeEx)?.RefreshDynamicItems();
                    }
                }
                else
                {
                    Reload();
                }
            }
            catch (Exception ex)
            {
                new ExceptionMessageBox(ex) { Caption = "Could Not Refresh" }.Show(this);
            }
        }

        #endregion

        #endregion

        #region Private Methods

        #region scripter_AfterScripting

        /// <summary>
        /// The Scripter may raise this off the UI thread. In that case the call is re-posted with
        /// BeginInvoke and this invocation returns. The IsDisposed check covers a control disposed
        /// before the posted call runs. Once on the UI thread, the handler restores the cursor set
        /// by scripter_BeforeScripting and shows any scripting exception.
        /// </summary>
        private void scripter_AfterScripting(object sender, AfterScriptingEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new scripter_AfterScriptingDelegate(scripter_AfterScripting), sender, e);
                return;
            }

            if (this.IsDisposed)
            {
                return;
            }

            Cursor.Current = Cursors.Default;

            if (null != e.Exception)
            {
                new ExceptionMessageBox(e.Exception) { Caption = "Could Not Script Objects" }.Show(this);
            }
        }

        #endregion

        #region scripter_BeforeScripting

        /// <summary>
        /// Uses the same thread marshalling and disposal guard as scripter_AfterScripting, then
        /// shows the wait cursor until that handler resets it.
        /// </summary>
        private void scripter_BeforeScripting(object sender, BeforeScriptingEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new scripter_BeforeScriptingDelegate(scripter_BeforeScripting), sender, e);
                return;
            }

            if (this.IsDisposed)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
        }

        #endregion

        #endregion

        #region IDisposable Implementation

        #region Dispose

        /// <summary>
        /// Disposes the components container only on explicit disposal, then lets the base class
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && null != components)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }
}
