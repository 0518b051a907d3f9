using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Security.AccessControl;
using Microsoft.Win32;
using log4net;

using PeltaVik;
namespace PeltaVik.CYDEBEX
{
    /// <summary>
    /// Members take implicit values 0, 1 and 2, so reordering them changes stored numbers.
    /// </summary>
    public enum CheckoutAdvancedOptions
    {
        DoNotUse,
        UseIfAvailable,
        ShowDialog
    };
}
