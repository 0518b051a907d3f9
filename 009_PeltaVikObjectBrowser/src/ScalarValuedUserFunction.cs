/*
 * Exposes a user-defined scalar function together with its return type name for the property grid.
 * Reading the type from SMO falls back to "unknown" when no function is attached or SMO throws.
 */
using System;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using PeltaVik;
using PeltaVik.ConnectionProperties;
using System.Xml.Serialization;
using PeltaVik.Design;
using PeltaVik.ComponentModel;
using System.ComponentModel;

namespace
									PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class ScalarValuedUserFunction : UserFunction
    {
        [DisplayName("Return Data Type")]
        public virtual String ReturnDataType
        {
            get
            {
                try
                {
                    if (SMOFunction != null)
                    {
                        // The SMO DataType here is the function's declared return type.
                        return SMOFunction.DataType.Name;
                    }
                }
                catch (SmoException)
                {
                }

                return "unknown";
            }
        }

        /// <summary>
        /// Fixed true so code that checks IsScalar treats this node as a scalar function.
        /// </summary>
        public override bool IsScalar
        {
            get
            {
                return true;
            }
        }

        public ScalarValuedUserFunction(Server server, UserDefinedFunction smoFunction)
            : base(server, smoFunction)
        {
        }
    }
}
