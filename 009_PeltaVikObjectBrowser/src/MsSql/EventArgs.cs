/*
 * Carries the data for the three scripting events and holds each produced script.
 * BeforeScriptingEventArgs gives the planned step count. ProgressEventArgs gives the current step
 * and lets a handler set Cancel to stop the run. AfterScriptingEventArgs hands over the finished
 * ScriptResult list along with any exception caught while scripting.
 */
using System;
using System.Collections.Generic;
namespace PeltaVik.ObjectBrowser.MsSql
{
    public class AfterScriptingEventArgs : EventArgs
    {
        /// <summary>
        /// Null when scripting finished without throwing. Otherwise it is the caught exception, and
        /// Scripts still holds whatever was produced before it.
        /// </summary>
        private readonly Exception exception;
        public Exception Exception
        {
            get { return this.exception; }
        }

        private readonly List<ScriptResult> scripts;
        public List<ScriptResult> Scripts
        {
            get { return this.scripts; }
        }

        public AfterScriptingEventArgs(List<ScriptResult> scripts, Exception exception)
        {
            this.scripts = scripts;
            this.exception = exception;
        }
    }

    public class BeforeScriptingEventArgs : EventArgs
    {
        private readonly int stepCount;
        public int StepCount
        {
            get { return this.stepCount; }
        }

        public BeforeScriptingEventArgs(int stepCount)
        {
            this.stepCount = stepCount;
        }
    }

    public class ProgressEventArgs : EventArgs
    {
        private readonly int step;
        public int Step
        {
            get { return this.step; }
        }

        /// <summary>
        /// Starts false. A handler sets it true to ask the raiser to stop, and Scripter.OnProgress
        /// reads it back after the handlers return.
        /// </summary>
        private bool cancel          = false;
        public bool Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }
        
        public ProgressEventArgs(int step)
        {
            this.step = step;
        }
    }

    public class ScriptResult
    {
        private readonly string name        = string.Empty;
        public string Name
        {
            get { return this.name; }
        }

        private readonly string script      = string.Empty;
        public string Script
        {
            get { return this.script; }
        }

        public ScriptResult(string name, string script)
        {
            this.name = name;
            this.script = script;
        }
    }
}
