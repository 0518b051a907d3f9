using System;
using System.Collections.Generic;
using PeltaVik.Collections.Generic;
using PeltaVik.Containers;
using EventArgs = System.EventArgs;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Event arguments for the PromptForEnvironmentVariables event.
    /// </summary>
    public class PromptForEnvironmentVariablesEventArgs: EventArgs
    {
        /// <summary>
        /// Set to true to cancel the execution.  Default is False.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary> Gets the empty variables. </summary>
        /// <value> The empty variables. </value>
        public EnvironmentVariableCollection EmptyVariables { get; private set; }

        /// <summary>
        /// Has a public setter, unlike the other collections, so a handler can hand back a replaced
        /// set of good variables.
        /// </summary>
        public EnvironmentVariableCollection GoodVariables { get; set; }

        /// <summary>
        /// Only the constructor sets this; a handler can change its contents but cannot replace it.
        /// </summary>
        public EnvironmentVariableCollection MissingVariables { get; private set; }

        /// <summary>
        /// Only the constructor sets this, like the missing collection.
        /// </summary>
        public EnvironmentVariableCollection UnusedVariables { get; private set; }

        /// <summary>
        /// Gets the variable type.
        /// </summary>
        /// <value> The type of the variable. </value>
        public VariableType VariableType { get; private set; }

        /// <summary> Gets the VarToObjectMap. </summary>
        /// <value> The var to object map. </value>
        public Dictionary<ObjectBase, Set<String>> VarToObjectMap { get; private set; }

        /// <summary> Initializes a new instance of the <see cref="PromptForEnvironmentVariablesEventArgs" /> class. </summary>
        /// <param name="goodVariables"> The good variables. </param>
        /// <param name="emptyVariables"> The empty variables. </param>
        /// <param name="missingVariables"> The missing variables. </param>
        /// <param name="unusedVariables"> The unused variables. </param>
        /// <param name="variableType"> Type of the variable. </param>
        /// <param name="varToObjectMap"> The var to object map. </param>
        public PromptForEnvironmentVariablesEventArgs(EnvironmentVariableCollection goodVariables, EnvironmentVariableCollection emptyVariables, EnvironmentVariableCollection missingVariables, EnvironmentVariableCollection unusedVariables, VariableType variableType, Dictionary<ObjectBase, Set<String>> varToObjectMap)
        {
            // Every argument is stored as passed in with no null checks, so any of them can reach
            // the handler as null.
            this.GoodVariables = goodVariables;
            this.EmptyVariables = emptyVariables;
            this.MissingVariables = missingVariables;
            this.UnusedVariables = unusedVariables;
            this.VariableType = variableType;
            this.VarToObjectMap = varToObjectMap;
        }
    }
}
