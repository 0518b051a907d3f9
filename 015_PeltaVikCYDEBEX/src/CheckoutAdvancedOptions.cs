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
        ShowDialog,

        // The names the main window and the package explorer pass: the options already chosen
        // with SccGetCommandOptionsManaged, or the provider's options dialog first (its cancel is
        // read back through SccOptionsCancelledByUser).
        UseDefault = UseIfAvailable,
        ShowSourceControlItemsCheckedOutMessageRequireQuestion = ShowDialog,
        DownloadPreProcessOn = ShowDialog
    };
}
