/*
 * CSIDL numbers that name special folders when asking the Shell for a folder path or PIDL. The
 * values are listed by name, not by number. The 0x8000 of ShellSpecialFolderFlagCreate can be ORed
 * in, for example ApplicationData 0x001a | 0x8000 = 0x801a, so that the folder is created if it is
 * missing.
 */
namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// The CSIDL (Constant Special Item IDList) value of 
    /// SHGetSpecialFolderPath that identifies the specified folder.
    /// </summary>
    public enum ShellSpecialFolder : int
    {
        AdministratorTools = 0x0030,
        AlternateStartUp = 0x001d,
        ApplicationData = 0x001a,
        /// <summary>
        /// Additional CSIDL constant for Vista and above
        /// </summary>
        CDBurnArea = 0x003b,
        CommonAdministratorTools = 0x002f,
        CommonAlternateStartUp = 0x001e,
        CommonApplicationData = 0x0023,
        CommonDesktopDirectory = 0x0019,
        CommonDocuments = 0x002e,
        CommonFavorites = 0x001f,
        CommonMusic = 0x0035,
        CommonPictures = 0x0036,
        CommonProgramFiles = 0x002b,
        CommonStartMenu = 0x0016,
        CommonStartMenuPrograms = 0x0017,
        CommonStartUp = 0x0018,
        CommonTemplates = 0x002d,
        CommonVideo = 0x0037,
        /// <summary>
        /// Additional CSIDL constant for Vista and above
        /// </summary>
        ComputersNearMe = 0x003d,
        Connections = 0x0031,
        /// <summary>
        /// Virtual folders such as Controls, Printers, RecycleBin, Internet, MyComputer and Network
        /// have a PIDL but no file-system path.
        /// </summary>
        Controls = 0x0003,
        Cookies = 0x0021,
        /// <summary>
        /// The value is zero, so an uninitialised ShellSpecialFolder field means Desktop.
        /// </summary>
        Desktop = 0x0000,
        DesktopDirectory = 0x0010,
        Favorites = 0x0006,
        Fonts = 0x0014,
        History = 0x0022,
        Internet = 0x0001,
        InternetCache = 0x0020,
        LocalApplicationData = 0x001c,
        MyComputer = 0x0011,
        MyDocuments = 0x000c,
        MyMusic = 0x000d,
        MyPictures = 0x0027,
        MyVideo = 0x000e,
        Network = 0x0012,
        NetworkNeighborhood = 0x0013,
        /// <summary>
        /// 0x0005 is the file-system documents folder, which is distinct from the MyDocuments value
        /// 0x000c.
        /// </summary>
        Personal = 0x0005,
        Printers = 0x0004,
        PrinterNeighborhood = 0x001b,
        Profile = 0x0028,
        ProgramFiles = 0x0026,
        Recent = 0x0008,
        RecycleBin = 0x000a,
        SendTo = 0x0009,
        StartMenu = 0x000b,
        StartMenuPrograms = 0x0002,
        Startup = 0x0007,
        System = 0x0025,
        Templates = 0x0015,
        Windows = 0x0024,
    }
}
