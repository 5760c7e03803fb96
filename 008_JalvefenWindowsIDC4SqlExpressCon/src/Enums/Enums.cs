/*
 * Enumerations shared across the configurator. CommandLine defines the accepted switches,
 * InstallerReturnValues defines the process exit codes, and RunLocation selects how every
 * PathManager path is resolved.
 */
namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator.Enums
{
    /// <summary>
    /// Debug shows only WriteDebug output, and UserFeedback shows only UserFeedback output.
    /// </summary>
    enum MessageOutputMode
    {
        Debug,
        UserFeedback
    }

    enum RunLocation
    {
        DVD,
        BinFolder
    }
    /// <summary>
    /// Main returns these as the process exit code.
    /// </summary>
    enum InstallerReturnValues 
    { 
        EVERYTHING_OK = 0, 
        OLD_PLATFORM = -1,
        INSTALLATION_ERROR = -2,
        OS_NOT_SUPPORTED = -3,
        ERROR_MOVING_DBS = -4,
        ERROR_ATTACHING_DBS = -5,
        ERROR_DETACHING_DBS = -6,
        UNINSTALLATION_ERROR = -7,
        SQL_LOCALDB_INSTALLER_NOT_FOUND = -9,
        MACHINENAME_EQUALSTO_USERNAME = -10,
        ERROR_EXTRACTING_DBS = -11,
        UNHANDLED_EXCEPTION = -12,
        FORCE_DETACH_ABORTED = -13
    }

    /// <summary>
    /// Member names are the switch spellings after "-", so renaming a member changes the accepted
    /// argument.
    /// </summary>
    enum CommandLine
    {
        Install,
        Uninstall,
        ForceDetach,
        Debug,
        AttachDbs,
        ExtractDbs,
        InitSql,
        Wait,
        Confirm
    }

    enum DbType
    {
        PRIMARY,
        GRAPHIC,
        ADDON
    }

    enum ConfigurationNodes
    {
        Prefix,
        ImageFolderName,
        ResFolderName
    }
}
