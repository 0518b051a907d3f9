/*
 * Defines three enumerations: VariableType, AuthenticationType (display text supplied through
 * Description attributes and a custom type converter) and CredentialParentType.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;

using PeltaVik.Collections.Generic;
using PeltaVik.ComponentModel;
using PeltaVik.Data.SqlClient;

namespace PeltaVik.Containers
{
    #region VariableType;

    /// <summary>
    /// This is an enumeration class for <see cref="PeltaVik.Containers.VariableType"></see> class.
    /// </summary>
    public enum VariableType
    {
        /// <summary>
        /// <see cref="PeltaVik.Packages.SsisPackage"></see> type.
        /// </summary>
        Package,

        /// <summary>
        /// <see cref="PeltaVik.Scripts.SqlScript"></see> type.
        /// </summary>
        Script,

        DynamicContainer
    }
    #endregion;

    #region AuthenticationType;

    [TypeConverter(typeof(EnumConverterEx))]
    public enum AuthenticationType
    {
        /// <summary>
        /// The explicit zero makes the later members count up from it: Prompt is 1,
        /// UseParentSetting 2, NTAuthentication 3 and SqlAuthentication 4. Inserting or reordering
        /// members shifts the numbers of those after it.
        /// </summary>
        [Description("Default")]
        Default = 0,

        [Description("Prompt")]
        Prompt,

        [Description("Use Parent Setting")]
        UseParentSetting,

        /// <summary>
        /// The description text differs from the member name here, so code that shows or parses the
        /// description sees "Windows", not "NTAuthentication".
        /// </summary>
        [Description("Windows")]
        NTAuthentication,

        [Description("SQL")]
        SqlAuthentication
    };

    #endregion;

    #region CredentialParentType;

    /// <summary>
    /// No explicit values are given, so Unknown is 0 and the members after it count up by one in
    /// declaration order.
    /// </summary>
    public enum CredentialParentType
    {
        Unknown,
        Environment,
        Folder,
        StaticContainer,
        DynamicContainer,
        MsSqlDatabaseInfo
    }
    #endregion;
}
