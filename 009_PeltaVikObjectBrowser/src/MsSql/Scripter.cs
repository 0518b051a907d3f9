/*
 * Turns a selection of SQL Server objects into T-SQL create and/or drop scripts through the SMO
 * Scripter, reporting progress through events that a caller can cancel. Script locks the server
 * connection and groups the items by database. It expands each group through SMO dependency
 * discovery into an ordered urn list, then emits drops in reverse order and creates in forward
 * order. When transactions are enabled, it wraps the objects that SupportedInTransaction accepts
 * in pre-text, per-batch error checks and post-text built by the Text Format methods. Objects it
 * rejects are scripted before that wrapper. Results go to the shared Scripts list, either one
 * ScriptResult per object or a single combined one.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.ObjectBrowser.MsSql
{
    public class Scripter
    {
        /// <summary>
        /// Maps SMO object types to the short labels used in script titles. The static constructor
        /// fills it once and only GetTypeName reads it afterwards. Several types share a label; for
        /// example, both stored procedure types give "Stored Proc" and both key types give "Key".
        /// </summary>
        private static Dictionary<Type, string> typeNameMapping;

        static Scripter()
        {
            InitializeTypeNameMapping();
        }

        private static void InitializeTypeNameMapping()
        {
            // Dictionary.Add throws on a duplicate key, so each type may appear only once below.
            // The capacity is only a preallocation hint.
            typeNameMapping = new Dictionary<Type, string>(45);
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.ApplicationRole), "App Role");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.AsymmetricKey), "Key");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Certificate), "Certificate");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Check), "Check");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Column), "Column");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Credential), "Credential");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Database), "DB");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.DatabaseDdlTrigger), "DB Trigger");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.DatabaseRole), "DB Role");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Default), "Default");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Endpoint), "Endpoint");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.ForeignKey), "Foreign Key");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Index), "Index");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.LinkedServer), "Linked Server");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Login), "Login");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.NumberedStoredProcedure), "Stored Proc");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.PartitionFunction), "Partition Function");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Rule), "Rule");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Server), "Server");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.ServerDdlTrigger), "Server Trigger");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.ServerRole), "Server Role");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.SqlAssembly), "Assembly");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Statistic), "Statistic");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.StoredProcedure), "Stored Proc");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.SymmetricKey), "Key");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Synonym), "Synonym");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.SystemDataType), "System Data Type");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.SystemMessage), "System Message");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Table), "Table");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Trigger), "Trigger");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.User), "User");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.UserDefinedAggregate), "Aggregate");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.UserDefinedDataType), "Data Type");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.UserDefinedFunction), "Function");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.UserDefinedMessage), "Message");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.UserDefinedType), "User Type");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.View), "View");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.XmlSchemaCollection), "XML Schema");
            typeNameMapping.Add(typeof(Microsoft.SqlServer.Management.Smo.Agent.Job), "Job");
        }

        /// <summary>
        /// NonSerialized on the backing field keeps subscribed handler delegates out of any
        /// serialization of this object.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<AfterScriptingEventArgs> AfterScripting;
        [field: NonSerialized]
        public event EventHandler<BeforeScriptingEventArgs> BeforeScripting;
        [field: NonSerialized]
        public event EventHandler<ProgressEventArgs> Progress;

        /// <summary>
        /// Cleared at the start of every Script call and filled during it. The same list instance
        /// is exposed through Scripts and passed to AfterScripting, so a later Script call empties
        /// the list an earlier caller holds.
        /// </summary>
        private readonly List<ScriptResult> scripts = new List<ScriptResult>();
        public List<ScriptResult> Scripts 
        {
            get { return this.scripts; }
        }

        protected virtual void OnAfterScripting(AfterScriptingEventArgs e)
        {
            if (this.AfterScripting != null)
                this.AfterScripting(this, e);
        }

        protected virtual void OnAfterScripting(List<ScriptResult> scripts, Exception exception)
        {
            if (this.AfterScripting != null)
                this.AfterScripting(this, new AfterScriptingEventArgs(scripts, exception));
        }

        protected virtual void OnBeforeScripting(BeforeScriptingEventArgs e)
        {
            if (this.BeforeScripting != null)
                this.BeforeScripting(this, e);
        }

        protected virtual void OnBeforeScripting(int stepCount)
        {
            if (this.BeforeScripting != null)
                this.BeforeScripting(this, new BeforeScriptingEventArgs(stepCount));
        }

        protected virtual void OnProgress(ProgressEventArgs e)
        {
            if (this.Progress != null)
                this.Progress(this, e);
        }

        /// <summary>
        /// Raises Progress with a fresh args object and returns whatever Cancel the handlers left,
        /// so true means stop. With no subscribers it returns false, so a run without a Progress
        /// handler cannot be cancelled.
        /// </summary>
        protected virtual bool OnProgress(int step)
        {
            if (this.Progress != null)
            {
                ProgressEventArgs e = new ProgressEventArgs(step);
                this.Progress(this, e);
                return e.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Returns the mapped label for an exact type match, falls back to the CLR type name, and
        /// returns an empty string for null. For example, typeof(Table) yields "Table", while an
        /// unmapped SMO type such as Schema yields its own name, "Schema".
        /// </summary>
        public string GetTypeName(Type type)
        {
            string result = string.Empty;
            if (null != type)
            {
                if (!typeNameMapping.TryGetValue(type, out result))
                    result = type.Name;
            }
            return result;
        }

        /// <summary>
        /// Returns false without raising any event when an argument is null or items is empty.
        /// Otherwise the result is true only if no exception was caught. A cancel from a Progress
        /// handler also returns false, yet AfterScripting still fires from the finally block with
        /// the scripts made so far.
        /// </summary>
        public bool Script(Server server, List<MsSqlNamedSource> items,ScriptSettings settings)
        {
            if (null==server || items==null || items.Count==0 || settings==null)
                return false;
            Exception exception=null;

            // Clearing first means Scripts only reflects the current run, even when that run fails
            // or is cancelled midway.
            this.scripts.Clear();
            ScriptResult res = null;
            StringBuilder combo = new StringBuilder(100);
            // The connection stays locked for the whole run. The finally block unlocks it and
            // raises AfterScripting after success, an exception or a cancel alike, because the
            // early returns inside try still pass through finally.
            if (server.LockConnection())
            {
                try
                {
                    // Raised once with zero before any SMO work, and again below with the real
                    // total once the items are counted.
                    this.OnBeforeScripting(0);

                    //using smo scripter to obtain dependencies
                    Microsoft.SqlServer.Management.Smo.Scripter scr = new Microsoft.SqlServer.Management.Smo.Scripter();
                    // The SMO scripter works against the server object from GetNewSmoServer, and
                    // every urn lookup below goes through scr.Server.
                    scr.Server = server.GetNewSmoServer();

                    //set scripter options
                    settings.SetScripterOptions(scr);

                    //build a structure which orders a list of list of urns by database
                    int total = 0;
                    // byDb keeps the groups in first-seen database order for the passes below,
                    // while dbs finds a group by its database key. Items whose GetDatabase returns
                    // null share a sentinel key, and their group is inserted at the front, so they
                    // are scripted before any database's objects. For example, items from db A,
                    // then no db, then db B give the groups [no db, A, B].
                    List<List<MsSqlNamedSource>> byDb = new List<List<MsSqlNamedSource>>(); ;
                    Dictionary<string, List<MsSqlNamedSource>> dbs =new Dictionary<string,List<MsSqlNamedSource>>();
                    foreach (MsSqlNamedSource item in items)
                    {
                        Database db = item.GetDatabase();
                        string dbkey = "____peltavik____no____db____";
                        if (null != db)
                        {
                            dbkey = db.Key.ToString();
                        }
                        if (!dbs.ContainsKey(dbkey))
                        {
                            List<MsSqlNamedSource> l = new List<MsSqlNamedSource>();
                            if (dbkey == "____peltavik____no____db____")
                                byDb.Insert(0, l);
                            else
                                byDb.Add(l);
                            dbs.Add(dbkey, l);
                        }
                        dbs[dbkey].Add(item);
                        // total counts the selected items and becomes the step count reported to
                        // BeforeScripting.
                        total++;
                    }

                    bool scriptCreate = false;
                    bool scriptDrop = false;

                    //create a special script option set for this scripting operation
                    //these settings may be different than single object scripting operations
                    bool groupDrops= settings.GroupDropsBeforeCreates;
                    bool tranEnabled = settings.TransactionsEnabled;
                    TransactionLevel tranLevel = settings.TransactionLevel;
                    bool comments = settings.CommentsEnabled;
                    bool dates = settings.CommentsIncludeDate;
                    bool sep = settings.CommentsIncludeSeparator;
                    bool regions = settings.CommentsMakeRegions;
                    // A transaction script needs one unbroken batch sequence from pre-text to
                    // post-text, so tranEnabled overrides this setting and forces a single
                    // combined script.
                    bool single = settings.CreateSingleScript;

                    //if we are doing this in a tran, then scripting must be in a single script
                    if (tranEnabled)
                        single = true;

                    // CreateAndDrop doubles the step count because each item gets a drop step and
                    // a create step; for example, 3 items report 6. Any ScriptingType other than
                    // CreateAndDrop or Create is treated as drop only.
                    if (ScriptingType.CreateAndDrop==settings.ScriptingType)
                    {
                        total *= 2;
                        scriptCreate = true;
                        scriptDrop = true;
                    }
                    else if (ScriptingType.Create==settings.ScriptingType)
                        scriptCreate = true;
                    else
                        scriptDrop = true;

                    this.OnBeforeScripting(total);

                    StringBuilder sb = new System.Text.StringBuilder();
                    // step starts at 1 and is shared by the grouped drop loops and, passed by ref,
                    // by ScriptCreate, so numbering continues across all passes.
                    int step = 1;
                    string tscript = string.Empty;
                    string ttitle = string.Empty;

                    //we need to make a few passes over the urn list to do any of this..
                    //first we will place all urns into a urncollection and use the dependency walker 
                    //to get all of the related object of the database objects. if the urn object is not a database item
                    //we will add it directly to a user collection and script out without requesting related objects.
                    bool includeDependencies = settings.IncludeDependencies;
                    // Holds one UrnCollection per database group, in byDb order. Each becomes the
                    // ordered list of urns to script for that group.
                    List<UrnCollection> urlnsForScriptingObjects = new List<UrnCollection>(byDb.Count);
                    for (int i = 0; i < byDb.Count; i++)
                    {
                        List<MsSqlNamedSource> dbitems = byDb[i];

                        //place the urns into two buckets
                        //one of urns NOT supporting dependency walking
                        UrnCollection notdep = new UrnCollection();
                        // notdep is the output list for the group. Items that cannot be
                        // dependency-checked go in first, in selection order, and urns from the
                        // dependency walk are appended after them.
                        UrnCollection dep = new UrnCollection();
                        foreach (MsSqlNamedSource item in dbitems)
                        {
                            if (item.SupportsDependencyChecking)
                                dep.Add(item.Urn);
                            else
                                notdep.Add(item.Urn);
                        }
                        
                        //get all dependencies of the urns which allow it
                        if (dep.Count!=0)
                        {
                            // DiscoverDependencies with true discovers what the selected urns
                            // depend on, and WalkDependencies flattens that tree into the order
                            // later used for creates.
                            DependencyTree depTree = scr.DiscoverDependencies(dep, true);
                            DependencyCollection depColl = scr.WalkDependencies(depTree);
                            // With includeDependencies, every walked urn not already listed is
                            // appended, which pulls in related objects. Otherwise only walked urns
                            // that were among the selected ones are kept, so the selection is
                            // reordered by the walk without adding anything.
                            foreach (DependencyCollectionNode dn in depColl)
                            {
                                //should all of the deps be added or just the ones we already have?
                                if (includeDependencies)
                                {
                                    //only add the dependency if it doesnt already exist in the urnCollection
                                    if (!notdep.Contains(dn.Urn))
                                        notdep.Add(dn.Urn);
                                }
                                else
                                {
                                    if (dep.Contains(dn.Urn))
                                        notdep.Add(dn.Urn);
                                }
                            }
                        }
                        // A group still gets an entry when nothing in it supports dependency
                        // checking, which keeps indexes aligned with byDb.
                        urlnsForScriptingObjects.Add(notdep);
                    }

                    //if we need to make a pass of lookups but not script out, then we can 
                    //avoid a transaction and simply script out the objects.
                    bool isTran = true;
                    // isTran decides whether the wrapped passes below run. Without transactions it
                    // stays true, and those passes script everything. With transactions it starts
                    // false and turns true once any urn resolves to an object that
                    // SupportedInTransaction accepts. Objects it rejects are scripted right here,
                    // before the transaction pre-text.
                    if (tranEnabled)
                    {
                        isTran = false;

                        //must we start a tran? Step backwards through the urns, if any of them support transactions
                        //this means we must use the transaction
                        for (int i = urlnsForScriptingObjects.Count - 1; i >= 0; i--)
                        {
                            UrnCollection urls = urlnsForScriptingObjects[i];
                            for (int j = urls.Count - 1; j >= 0; j--)
                            {
                                // The as cast yields null for objects that are not NamedSmoObject.
                                // The scripting methods then fall back to the urn text for titles.
                                NamedSmoObject ob = scr.Server.GetSmoObject(urls[j]) as NamedSmoObject;
                                if (MsSqlSource.SupportedInTransaction(ob))
                                {
                                    isTran = true;
                                    // Objects that can run in a transaction are left for the
                                    // wrapped pass; continue skips only this urn.
                                    continue;
                                }

                                //do drops, if requested and groupdrops
                                if (scriptDrop && groupDrops)
                                {
                                    // Grouped drops of objects outside the transaction run in
                                    // reverse order and without per-batch error handling, since
                                    // includeTrans is false.
                                    tscript = this.ScriptDrop(scr, settings, urls[j], ob, ref ttitle, comments, sep, regions, dates,false);
                                    if (!single)
                                    {
                                        res = new ScriptResult(ttitle, tscript);
                                        this.scripts.Add(res);
                                    }
                                    else
                                        combo.Append(tscript);

                                    //if the progress cancels, then all objects must return true or hell..
                                    if (this.OnProgress(step++))
                                        return false;
                                }
                            }
                        }

                        //if we have not done this drop grouping
                        if (scriptCreate || (scriptDrop && !groupDrops))
                        {
                            // Creates, or drop-then-create pairs when drops are not grouped, for
                            // objects outside the transaction go forward through the groups, after
                            // the grouped drops above.
                            for (int i = 0; i < urlnsForScriptingObjects.Count; i++)
                            {
                                UrnCollection urls = urlnsForScriptingObjects[i];
                                foreach (Urn url in urls)
                                {
                                    NamedSmoObject ob = scr.Server.GetSmoObject(url) as NamedSmoObject;
                                    if (!MsSqlSource.SupportedInTransaction(ob))
                                    {
                                        bool cancelled = false;
                                        // ScriptCreate advances step itself and sets cancelled. On
                                        // a cancel it returns an empty string, which is stored or
                                        // appended before the check below returns.
                                        tscript = this.ScriptCreate(scr, settings, url, ob, ref ttitle, ref step, ref cancelled, scriptCreate, scriptDrop, groupDrops, comments, sep, regions, dates, false);
                                        if (!single)
                                        {
                                            res = new ScriptResult(ttitle, tscript);
                                            this.scripts.Add(res);
                                        }
                                        else
                                            combo.Append(tscript);

                                        //if the progress cancels, then all objects must return true or hell..
                                        if (cancelled)
                                            return false;
                                    }
                                }
                            }
                        }
                    }

                    //needed to do extra data conditioning on code which doesnt support transactions
                    if (isTran)
                    {
                        //create transaction pre-text
                        if (tranEnabled)
                        {
                            // sb is reused for both wrapper texts, so its length is reset before
                            // each build.
                            sb.Length = 0;
                            // The pre-text creates #tmpErrors, turns on XACT_ABORT, sets the
                            // isolation level and opens the transaction that the per-batch checks
                            // and the post-text rely on.
                            this.AddErrorHandlingPreText(ref sb, tranLevel, comments, sep, regions);
                            tscript = sb.ToString();
                            if (!single)
                            {
                                res = new ScriptResult("Begin Transaction", tscript);
                                this.scripts.Add(res);
                            }
                            else
                                combo.Append(tscript);
                        }

                        //DROP objects
                        if (scriptDrop && groupDrops)
                        {
                            // Walking groups and urns backwards undoes the create order, so the
                            // last urn created is the first dropped. With transactions on, only
                            // supported objects are dropped here, because the rest were handled
                            // before the pre-text.
                            for (int i = urlnsForScriptingObjects.Count - 1; i >= 0; i--)
                            {
                                UrnCollection urls = urlnsForScriptingObjects[i];
                                for (int j = urls.Count - 1; j >= 0; j--)
                                {
                                    NamedSmoObject ob = scr.Server.GetSmoObject(urls[j]) as NamedSmoObject;

                                    if (!tranEnabled || MsSqlSource.SupportedInTransaction(ob))
                                    {
                                        // Passing tranEnabled as includeTrans adds an error check
                                        // after every batch of the drop.
                                        tscript = this.ScriptDrop(scr, settings, urls[j], ob, ref ttitle, comments, sep, regions, dates,tranEnabled);
                                        if (!single)
                                        {
                                            res = new ScriptResult(ttitle, tscript);
                                            this.scripts.Add(res);
                                        }
                                        else
                                            combo.Append(tscript);

                                        //if the progress cancels, then all objects must return true or hell..
                                        if (this.OnProgress(step++))
                                            return false;
                                    }
                                }
                            }
                        }

                        //CREATE  objects
                        //if we have not done this drop grouping
                        if (scriptCreate || (scriptDrop && !groupDrops))
                        {
                            // Forward order follows the dependency walk within each group, and the
                            // groups follow byDb order with the no-database group first.
                            for (int i = 0; i < urlnsForScriptingObjects.Count; i++)
                            {
                                UrnCollection urls = urlnsForScriptingObjects[i];
                                foreach (Urn url in urls)
                                {
                                    NamedSmoObject ob = scr.Server.GetSmoObject(url) as NamedSmoObject;
                                    if (!tranEnabled || MsSqlSource.SupportedInTransaction(ob))
                                    {
                                        bool cancelled = false;
                                        tscript = this.ScriptCreate(scr, settings, url, ob, ref ttitle, ref step,ref cancelled, scriptCreate, scriptDrop, groupDrops, comments, sep, regions, dates,tranEnabled);
                                        if (!single)
                                        {
                                            res = new ScriptResult(ttitle, tscript);
                                            this.scripts.Add(res);
                                        }
                                        else
                                            combo.Append(tscript);

                                        //if the progress cancels, then all objects must return true or hell..
                                        if (cancelled)
                                            return false;
                                    }
                                }
                            }
                        }

                        //create transaction post-text
                        if (tranEnabled)
                        {
                            sb.Length = 0;
                            // The post-text closes what the pre-text opened. It rolls back if any
                            // batch recorded an error, commits otherwise and drops #tmpErrors.
                            this.AddErrorHandlingPostText(ref sb,comments,sep,regions);
                            tscript = sb.ToString();
                            if (!single)
                            {
                                res = new ScriptResult("Close Transaction", tscript);
                                this.scripts.Add(res);
                            }
                            else
                                combo.Append(tscript);
                        }
                    }

                    //build the combo script
                    if (single)
                    {
                        // Only ungrouped CreateAndDrop is titled as drop and create. For example,
                        // CreateAndDrop with grouped drops is titled "Create Database Objects"
                        // even though its script begins with the drops.
                        if (scriptCreate && scriptDrop && !groupDrops)
                            ttitle = "Drop and Create Database Objects";
                        else if (scriptCreate)
                            ttitle = "Create Database Objects";
                        else
                            ttitle = "Drop Database Objects";

                        res = new ScriptResult(ttitle, combo.ToString());
                        this.scripts.Add(res);
                    }
                }
                catch(Exception inner)
                {
                    // Exceptions are kept rather than rethrown. They reach subscribers through
                    // AfterScripting and make the method return false.
                    exception = inner;
                }
                finally
                {
                    server.UnlockConnection();
                    this.OnAfterScripting(this.scripts,exception);
                }
            }
            return exception==null;
        }

        #region Text Format Methods

        /// <summary>
        /// Appends the closing batches of a transaction script. Any row in #tmpErrors means some
        /// batch failed, so the transaction is rolled back. If a transaction is still open after
        /// that, it is committed with a success message; otherwise a failure message is printed.
        /// Region markers appear only when comments and regions are both on, and the separator also
        /// needs comments.
        /// </summary>
        protected void AddErrorHandlingPostText(ref StringBuilder sb, bool includeComments,bool includeSep, bool makeRegion)
        {
            if (includeComments)
            {
                if (includeSep)
                {
                    sb.Append("/*************************************************************************************/");
                    sb.Append(Environment.NewLine);
                }

                if (makeRegion)
                    sb.Append("-- Region End Error Handling"); 
                else 
                    sb.Append("-- End Error Handling"); 
                
                sb.Append(Environment.NewLine);
            }

            sb.Append("IF EXISTS (SELECT * FROM #tmpErrors) ROLLBACK TRANSACTION");
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);
                    
            sb.Append("IF @@TRANCOUNT>0 BEGIN");
            sb.Append(Environment.NewLine);
            sb.Append("PRINT 'The database update succeeded'");
            sb.Append(Environment.NewLine);
            sb.Append("COMMIT TRANSACTION");
            sb.Append(Environment.NewLine);
            sb.Append("END");
            sb.Append(Environment.NewLine);
            sb.Append("ELSE PRINT 'The database update failed'");
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);

            sb.Append("DROP TABLE #tmpErrors");
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);

            if (includeComments && makeRegion)
            {
                sb.Append("-- End Region ");
                sb.Append(Environment.NewLine);
            }
        }


        /// <summary>
        /// Appends the opening batches, each followed by GO: drop any leftover #tmpErrors, recreate
        /// it, set XACT_ABORT ON, set the isolation level and begin the transaction. Any tranLevel
        /// other than Serializable, RepeatableRead or ReadCommitted falls through to READ
        /// UNCOMMITTED.
        /// </summary>
        protected void AddErrorHandlingPreText(ref StringBuilder sb, TransactionLevel tranLevel, bool includeComments, bool includeSep, bool makeRegion)
        {
            if (includeComments)
            {
                if (includeSep)
                {
                    sb.Append("/*************************************************************************************/");
                    sb.Append(Environment.NewLine);
                }

                if (makeRegion)
                    sb.Append("-- Region Begin Error Handling");
                else
                    sb.Append("-- Begin Error Handling");

                sb.Append(Environment.NewLine);
            }

            sb.Append("IF EXISTS (SELECT * FROM tempdb..sysobjects WHERE id=OBJECT_ID('tempdb..#tmpErrors')) DROP TABLE #tmpErrors");
            sb.Append(Environment.NewLine);
                    
            sb.Append("GO");
            sb.Append(Environment.NewLine);

            sb.Append("CREATE TABLE #tmpErrors (Error int)");
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);
                    
            sb.Append("SET XACT_ABORT ON");			
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);

            if (TransactionLevel.Serializable == tranLevel)
                sb.Append("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE");
            else if (TransactionLevel.RepeatableRead == tranLevel)
                sb.Append("SET TRANSACTION ISOLATION LEVEL REPEATABLE READ");
            else if (TransactionLevel.ReadCommitted == tranLevel)
                sb.Append("SET TRANSACTION ISOLATION LEVEL READ COMMITTED");
            else
                sb.Append("SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED");
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);

            sb.Append("BEGIN TRANSACTION");			
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);

            if (includeComments && makeRegion)
            {
                sb.Append("-- End Region ");
                sb.Append(Environment.NewLine);
            }
        }

        /// <summary>
        /// Overload without a message; the null printText means no PRINT is emitted.
        /// </summary>
        protected void AddErrorHandlingText(ref StringBuilder sb)
        {
            this.AddErrorHandlingText(ref sb, null);
        }

        /// <summary>
        /// Appended after each scripted batch when transactions are on. If the batch failed while a
        /// transaction was open, it rolls back. When no transaction is open, it records the error
        /// in #tmpErrors, optionally prints, and begins a new transaction so later batches still
        /// run inside one until the post-text rolls back. Single quotes are doubled for the T-SQL
        /// literal, so it's becomes 'it''s'.
        /// </summary>
        protected void AddErrorHandlingText(ref StringBuilder sb,string printText)
        {
            sb.Append("IF @@ERROR<>0 AND @@TRANCOUNT>0 ROLLBACK TRANSACTION");
            sb.Append(Environment.NewLine);

            sb.Append("IF @@TRANCOUNT=0 BEGIN INSERT INTO #tmpErrors (Error) SELECT 1 ");
            if (printText != null && printText.Length != 0)
            {
                sb.Append("PRINT '");
                sb.Append(printText.Replace("'", "''"));
                sb.Append("' ");
            }
            sb.Append("BEGIN TRANSACTION END");
            sb.Append(Environment.NewLine);

            sb.Append("GO");
            sb.Append(Environment.NewLine);
        }

        /// <summary>
        /// The first Replace puts a line break before each single-spaced ADD CONSTRAINT. The second
        /// catches the two-space form and also reduces it to one space. For example, "ALTER TABLE t
        /// ADD  CONSTRAINT c" becomes "ALTER TABLE t ", a newline, then "ADD CONSTRAINT c". The
        /// inserted break is a bare \n rather than Environment.NewLine.
        /// </summary>
        protected string ReformatScript(string script)
        {
            //format the same as SSMS for these scenarios 
            script=script.Replace("ADD CONSTRAINT","\nADD CONSTRAINT");
            script = script.Replace("ADD  CONSTRAINT", "\nADD CONSTRAINT");
            return script;
        }

        /// <summary>
        /// Builds the script for one urn: a drop first when drops are not grouped, then the create,
        /// both from the shared SMO scripter. It sets name to the title, such as "Create Table
        /// Orders", or uses the raw urn text when ob is null. It advances stepCounter once per
        /// part, and on a progress cancel it sets cancelled and returns an empty string. Because
        /// scripter options are shared, each part sets ScriptDrops, DriChecks and
        /// IncludeIfNotExists itself before calling Script.
        /// </summary>
        protected string ScriptCreate(Microsoft.SqlServer.Management.Smo.Scripter scripter, ScriptSettings settings, Urn urn, NamedSmoObject ob,
            ref string name, ref int stepCounter, ref bool cancelled, bool scriptCreate, bool scriptDrop, bool groupDrops, bool includeComments, bool includeSep,
                bool makeRegion, bool includeDate, bool includeTrans)
        {
            StringBuilder sb = new StringBuilder();
            string errorTitle = string.Empty;

            //get the info context and set the options
            if (scriptCreate)
            {
                // Create wins whenever creates are on, so drop-and-create pairs are titled as
                // creates.
                name = "Create ";
                errorTitle = "Error Creating ";
            }
            else
            {
                name = "Drop ";
                errorTitle = "Error Dropping ";
            }

            if (null != ob)
            {
                string objName = ob.Name;
                string objType = this.GetTypeName(ob.GetType());

                name = name + objType + " " + objName;
                errorTitle = errorTitle + objType + " " + objName;
            }
            else
            {
                string objName = urn.ToString();
                name = name + objName;
                errorTitle += objName;
            }

            if (includeComments)
            {
                if (includeSep)
                {
                    sb.Append("/*************************************************************************************/");
                    sb.Append(Environment.NewLine);
                }

                if (makeRegion)
                    sb.Append("-- Region ");
                else
                    sb.Append("-- ");

                sb.Append(name);

                if (includeDate)
                {
                    sb.Append(" (scripted ");
                    // Append formats DateTime.Now with the current culture.
                    sb.Append(System.DateTime.Now);
                    sb.Append(")");
                }
                sb.Append(Environment.NewLine);
            }
            Urn[] urls = new Urn[] { urn };

            //include drops, but not groupdrops
            if (scriptDrop && !groupDrops)
            {
                // The drop part turns DriChecks off and takes its existence guard from
                // IncludeIfExists, while the create part below uses DriChecks and
                // IncludeIfNotExists from settings.
                scripter.Options.ScriptDrops = true;
                scripter.Options.DriChecks = false;
                scripter.Options.IncludeIfNotExists = settings.IncludeIfExists;

                // SMO can return several batches for one urn. Each batch gets its own GO and,
                // inside a transaction, its own error check.
                StringCollection drops = scripter.Script(urls);
                foreach (string s in drops)
                {
                    sb.Append(s);
                    sb.Append(Environment.NewLine);
                    sb.Append("GO");
                    sb.Append(Environment.NewLine);

                    if (includeTrans)
                        this.AddErrorHandlingText(ref sb, errorTitle);
                }

                //if the progress cancels, then all objects must return true or hell..
                if (this.OnProgress(stepCounter++))
                {
                    cancelled = true;
                    return string.Empty;
                }
            }

            if (scriptCreate)
            {
                // ScriptDrops must go back to false here, because the drop part above or an
                // earlier ScriptDrop call may have left it true on the shared scripter.
                scripter.Options.ScriptDrops = false;
                scripter.Options.DriChecks = settings.DriChecks;
                scripter.Options.IncludeIfNotExists = settings.IncludeIfNotExists;
                StringCollection creates = scripter.Script(urls);
                foreach (string s in creates)
                {
                    sb.Append(s);
                    sb.Append(Environment.NewLine);
                    sb.Append("GO");
                    sb.Append(Environment.NewLine);

                    if (includeTrans)
                        this.AddErrorHandlingText(ref sb, errorTitle);
                }

                //if the progress cancels, then all objects must return true or hell..
                if (this.OnProgress(stepCounter++))
                {
                    cancelled = true;
                    return string.Empty;
                }
            }


            if (includeComments && makeRegion)
            {
                sb.Append("-- End Region ");
                sb.Append(Environment.NewLine);
            }

            // name is passed through ReplaceInvalidCharacters only after it has been written into
            // the comment header, so the header keeps the raw title.
            name = ObjectBase.ReplaceInvalidCharacters(name);

            return this.ReformatScript(sb.ToString());
        }

        /// <summary>
        /// Drop-only counterpart of ScriptCreate, used for grouped drops. It builds the same header
        /// and title from "Drop" plus the type label and name, or the urn text, scripts with
        /// ScriptDrops on, and appends GO and optional error handling per batch. Unlike
        /// ScriptCreate it raises no progress; its callers count the step.
        /// </summary>
        protected string ScriptDrop(Microsoft.SqlServer.Management.Smo.Scripter scripter, ScriptSettings settings, Urn urn, NamedSmoObject ob,
            ref string name, bool includeComments, bool includeSep,bool makeRegion, bool includeDate, bool includeTrans)
        {
            StringBuilder sb = new StringBuilder();
            string errorTitle = string.Empty;

            if (null != ob)
            {
                string objName = ob.Name;
                string objType = this.GetTypeName(ob.GetType());
                name = "Drop " + objType + " " + objName;
                errorTitle = "Error Dropping " + objType + " " + objName;
            }
            else
            {
                string objName = urn.ToString();
                name = "Drop " + objName;
                errorTitle = "Error Dropping " + objName;
            }

            if (includeComments)
            {
                if (includeSep)
                {
                    sb.Append("/*************************************************************************************/");
                    sb.Append(Environment.NewLine);
                }

                if (makeRegion)
                    sb.Append("-- Region ");
                else
                    sb.Append("-- ");

                sb.Append(name);

                if (includeDate)
                {
                    sb.Append(" (scripted ");
                    sb.Append(System.DateTime.Now);
                    sb.Append(")");
                }
                sb.Append(Environment.NewLine);
            }

            // Sets the shared options itself so the result does not depend on what a previous
            // ScriptCreate call left behind.
            scripter.Options.ScriptDrops = true;
            scripter.Options.DriChecks = false;
            scripter.Options.IncludeIfNotExists = settings.IncludeIfExists;

            StringCollection drops = scripter.Script(new Urn[] { urn });
            foreach (string s in drops)
            {
                sb.Append(s);
                sb.Append(Environment.NewLine);
                sb.Append("GO");
                sb.Append(Environment.NewLine);

                if (includeTrans)
                    this.AddErrorHandlingText(ref sb, errorTitle);
            }
            if (includeComments && makeRegion)
            {
                sb.Append("-- End Region ");
                sb.Append(Environment.NewLine);
            }

            name = ObjectBase.ReplaceInvalidCharacters(name);

            return this.ReformatScript(sb.ToString());
        }

        #endregion
    }
}
