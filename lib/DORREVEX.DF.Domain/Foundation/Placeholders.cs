// Namespaces that the screens' files import but use nothing from: one placeholder type each.

namespace DORREVEX.DF.Core.Business
{
    /// <summary>
    /// A using directive for a namespace with no types fails to compile; one empty static class per
    /// namespace is enough to make it exist.
    /// </summary>
    public static class CoreBusinessPlaceholder { }
}

namespace DORREVEX.DF.Core.Message
{
    public static class CoreMessagePlaceholder { }
}

namespace DORREVEX.DF.Core.Service.BcpReport
{
    public static class CoreServiceBcpReportPlaceholder { }
}

namespace DORREVEX.DF.Core.Type
{
    public static class CoreTypePlaceholder { }
}

namespace DORREVEX.DF.Core.UI
{
    public static class CoreUIPlaceholder { }
}

namespace DORREVEX.DF.Domain.Authentication
{
    public static class DomainAuthenticationPlaceholder { }
}

namespace DORREVEX.DF.Domain.DomainController.Core
{
    public static class DomainDomainControllerCorePlaceholder { }
}

namespace DORREVEX.DF.Domain.DomainController.XDD
{
    public static class DomainDomainControllerXDDPlaceholder { }
}

namespace DORREVEX.DF.Domain.ExternalModel
{
    public static class DomainExternalModelPlaceholder { }
}

namespace DORREVEX.DF.Domain.Forensic.Base
{
    public static class DomainForensicBasePlaceholder { }
}

namespace DORREVEX.DF.Domain.Graph.Surface.Table
{
    public static class DomainGraphSurfaceTablePlaceholder { }
}

namespace DORREVEX.DF.Domain.Info
{
    public static class DomainInfoPlaceholder { }
}

namespace DORREVEX.DF.Domain.Localization
{
    public static class DomainLocalizationPlaceholder { }
}

namespace DORREVEX.DF.Domain.Maker
{
    public static class DomainMakerPlaceholder { }
}

namespace DORREVEX.DF.Domain.Platform
{
    public static class DomainPlatformPlaceholder { }
}

namespace DORREVEX.DF.Domain.Rule
{
    public static class DomainRulePlaceholder { }
}

namespace DORREVEX.DF.Domain.Service
{
    public static class DomainServicePlaceholder { }
}

namespace DORREVEX.DF.Domain.Surface
{
    public static class DomainSurfacePlaceholder { }
}

namespace DORREVEX.DF.Domain.WechatAuthDataCollection
{
    public static class DomainWechatAuthDataCollectionPlaceholder { }
}

namespace DORREVEX.DF.ExternalCore.Services
{
    public static class ExternalCoreServicesPlaceholder { }
}

namespace DORREVEX.DF.ExternalCore.Util
{
    public static class ExternalCoreUtilPlaceholder { }
}

namespace DORREVEX.DF.FoundationService.DisplayNameFormat
{
    public static class FoundationServiceDisplayNameFormatPlaceholder { }
}

namespace DORREVEX.DF.FoundationService.FileDataService
{
    public static class FoundationServiceFileDataServicePlaceholder { }
}

namespace DORREVEX.DF.FoundationService.GraphicsUtility
{
    public static class FoundationServiceGraphicsUtilityPlaceholder { }
}

namespace DORREVEX.DF.FoundationService.Properties
{
    public static class FoundationServicePropertiesPlaceholder { }
}

namespace DORREVEX.DF.FoundationService.Utils
{
    public static class FoundationServiceUtilsPlaceholder { }
}

namespace DORREVEX.DF.FoundationService.XmlOperation
{
    public static class FoundationServiceXmlOperationPlaceholder { }
}

namespace DORREVEX.DF.LightWeightSQLite.PublicAPI.LightWeightSQLite
{
    public static class LightWeightSQLitePublicAPILightWeightSQLitePlaceholder { }
}

namespace DORREVEX.DF.PersistableService.Sqlite
{
    public static class PersistableServiceSqlitePlaceholder { }
}

namespace DORREVEX.DF.Plugin.WindowsDataParse.Page
{
    public static class PluginWindowsDataParsePagePlaceholder { }
}

namespace DORREVEX.DF.Plugin.WindowsDataParse.TaskGroup
{
    public static class PluginWindowsDataParseTaskGroupPlaceholder { }
}

namespace DORREVEX.DF.PresentationModel.Flow
{
    public static class PresentationModelFlowPlaceholder { }
}

namespace DORREVEX.DF.PythonInterface.QQAuth
{
    public static class PythonInterfaceQQAuthPlaceholder { }
}

namespace DORREVEX.DF.Utility.Core
{
    public static class UtilityCorePlaceholder { }
}

namespace DORREVEX.DF.Utility.Python
{
    public static class UtilityPythonPlaceholder { }
}

namespace DORREVEX.DF.Utility.Resources
{
    public static class UtilityResourcesPlaceholder { }
}

namespace DORREVEX.DF.Utility.Thumbnial
{
    public static class UtilityThumbnialPlaceholder { }
}

namespace DORREVEX.XDD.ForensicService.CaseManage
{
    public static class XDDForensicServiceCaseManagePlaceholder { }
}

namespace DataRelationalAnalyses
{
    /// <summary>
    /// Namespace names are case- and spelling-sensitive and must match the using directives
    /// exactly, including those outside DORREVEX.
    /// </summary>
    public static class DataRelationalAnalysesPlaceholder { }
}

namespace Forensic.Commons.Dialog
{
    public static class ForensicCommonsDialogPlaceholder { }
}

namespace Forensic.Commons.Soft
{
    public static class ForensicCommonsSoftPlaceholder { }
}

namespace Forensic.Commons.WCFClient
{
    public static class ForensicCommonsWCFClientPlaceholder { }
}

namespace Forensic.DataParse.Api
{
    public static class ForensicDataParseApiPlaceholder { }
}

namespace Forensic.DataParse.Dto
{
    public static class ForensicDataParseDtoPlaceholder { }
}

namespace RTLObject
{
    public static class RTLObjectPlaceholder { }
}

namespace VinCore
{
    public static class VinCorePlaceholder { }
}

namespace XCL.Component.SQLite
{
    public static class XCLComponentSQLitePlaceholder { }
}

namespace XDDForensicsService
{
    public static class XDDForensicsServicePlaceholder { }
}

namespace XRM
{
    public static class XRMPlaceholder { }
}

namespace project
{
    /// <summary>
    /// Lower-case as imported; a namespace named Project would not satisfy a using of project.
    /// </summary>
    public static class ProjectPlaceholder { }
}

namespace System.SystemConfig
{
    /// <summary>
    /// These types join the System namespace, so their names must not clash with framework types.
    /// </summary>
    public static class SystemSystemConfigPlaceholder { }
}

namespace System.Utility.Toolkit
{
    public static class SystemUtilityToolkitPlaceholder { }
}

namespace System.ViewState
{
    public static class SystemViewStatePlaceholder { }
}

namespace DORREVEX.XDD.DataFile.Maker
{
    public static class XddDataFileMakerPlaceholder { }
}

namespace DORREVEX.XDD.TaskFlow
{
    public static class XddTaskFlowPlaceholder { }
}

namespace DORREVEX.XDD.Analysis.Model.Table
{
    /// <summary>
    /// Field names of the file statistics table.
    /// </summary>
    public static class FSS_FileStatistics
    {
        /// <summary>
        /// const values are copied into calling assemblies at compile time; after a change those
        /// must be rebuilt, and the strings must match the table's field names.
        /// </summary>
        public const string PROP_extension = "extension";
        public const string PROP_fileTypeIcon = "fileTypeIcon";
        public const string PROP_fullPath = "fullPath";
    }
}

namespace DORREVEX.XDD.DataFile.Model.Operation.Disk
{
    public static class XddOperationDiskPlaceholder { }
}

namespace DORREVEX.XDD.DataFile.Model.Operation.File
{
    public static class XddOperationFilePlaceholder { }
}
