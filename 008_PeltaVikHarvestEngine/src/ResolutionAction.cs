/*
 * Four actions converted through EnumConverterEx, whose Description labels differ from the member
 * names; for example, ReRunSkipScript carries SKIP SCRIPT.
 */
using System.ComponentModel;
using PeltaVik.ComponentModel;

namespace PeltaVik.Harvest.Engine
{
    [TypeConverter(typeof(EnumConverterEx))]
    public enum ResolutionAction
    {
        [Description("SKIP SCRIPT")]
        ReRunSkipScript,
        [Description("RE-RUN SCRIPT")]
        ReRunRetryScript,
        [Description("CONTINUE")]
        Continue,
        [Description("CANCEL DB")]
        CancelDatabase
    }
}
