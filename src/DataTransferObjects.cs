/*
 * The data transfer objects, enums and responses the business classes use, each with only the
 * members they read or write; rows map onto them by column name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using ValtaTo.BusinessLayer.Utils.FoundationsResponse;
using ValtaTo.CommonPlatform;

namespace ValtaTo.DataTransferObjects
{
    /// <summary>
    /// Base of most responses: Success says whether the call worked and Message carries the error
    /// text that tests compare with the business classes' constants.
    /// </summary>
    public class ServiceResponse { public bool Success; public string Message; }
    public class DTO_Status : ServiceResponse { }
    public class MessageResult : ServiceResponse { }
    /// <summary>
    /// All DTOs use public fields instead of properties; Db.Query fills them through Newtonsoft,
    /// which serialises public fields as well as properties.
    /// </summary>
    public class DTO_User { public int UserId; public string UserName; public string Email; public int RoleId; }
    public class DTO_AppSetting { public string Name; public string Value; }
    public class KeyValueItem { public string Key; public string Value; }
    public class KVPair : KeyValueItem { }

    /// <summary>
    /// The numbers are fixed because callers pass the level as an int (for example
    /// (int)PrivacyLock.SystemWide is 3), and the tests expect 4 to fail validation.
    /// </summary>
    public enum PrivacyLock { OnlyMe = 1, MyUsersAndMe = 2, SystemWide = 3 }
    /// <summary>
    /// The enums below carry no explicit values, so they number from 0; AutoTestStatus.NotStarted
    /// is therefore the status a new DTO_AutoTest starts with.
    /// </summary>
    public enum DeleteMode { WorkspaceOnly, WorkspaceAndReports }
    /// <summary>
    /// When the audit tests read back a sign-out, they expect the enum name SignOut as its Message.
    /// </summary>
    public enum AuditType { SignIn, SignOut, ExtendSession, Change }
    public enum OperationType { Insert, Update }
    public enum AutoTestStatus { NotStarted, Running, Completed, Failed }

    /// <summary>
    /// IsCached is what the tests read after a workspace's reports have been listed, and again
    /// after ClearDashboardCache, to see whether the workspace is held in the cache.
    /// </summary>
    public class DTO_DashBoard { public int Id; public string Guid; public string Name; public string Description; public PrivacyLock PrivacyLock; public int OwnerId; public bool IsDetached; public bool IsLocked; public bool IsCached; }
    /// <summary>
    /// DisplayOrder is the position the reorder call assigns, and the workspace's report list comes
    /// back sorted by it in the tests.
    /// </summary>
    public class DTO_VisualUnit { public int Id; public string Name; public string Description; public string Type; public string Definition; public int OwnerId; public PrivacyLock PrivacyLock; public bool IsLocked; public int DisplayOrder; }
    /// <summary>
    /// A user's own copy of a report, linked to both the original report and the workspace; the
    /// tests count copies whose Id is above 0 and whose UserId is the detaching user.
    /// </summary>
    public class DTO_UserVisualUnit { public int Id; public int UserId; public int VisualUnitId; public int DashBoardId; public string Name; public string Definition; }
    /// <summary>
    /// Pairs a report with the workspace it sits on.
    /// </summary>
    public class DDTO_VisualUnit { public int DashBoardId; public DTO_VisualUnit VisualUnit; }
    public class DDTO_RunVisualUnitResult { }
    /// <summary>
    /// VisualUnitIds gives the new order front to back; the tests expect a list that leaves out one
    /// of the workspace's reports to throw.
    /// </summary>
    public class DTO_ReorderDashBoardVUs { public int DashBoardId; public List<int> VisualUnitIds; }
    /// <summary>
    /// Returns both keys, because some calls find a workspace by its numeric id and others by its
    /// Guid.
    /// </summary>
    public class Response_AddNewDashBoard : ServiceResponse { public int DashBoardId; public string DashBoardGuid; }
    /// <summary>
    /// Returns the id of the detached copy together with the per-user report copies made for it.
    /// </summary>
    public class Response_DetachDashBoard : ServiceResponse { public int DashBoardId; public List<DTO_UserVisualUnit> UserVisualUnits; }
    public class Response_AddVisualUnitToDashBoard : ServiceResponse { }
    public class Response_RemoveVisualUnitFromDashBoard : ServiceResponse { }

    /// <summary>
    /// Value is stored as text whatever DataType says; NotifyEmail, NotifyOn and Notified drive the
    /// reminder mail, and the tests expect Notified to be set once a due reminder has gone out.
    /// </summary>
    public class DTO_BusinessParameter { public int Id; public string Guid; public string Name; public string DataType; public string Value; public string Description; public string NotifyEmail; public DateTime? NotifyOn; public bool Notified; }
    /// <summary>
    /// Returns the Guid of the parameter the delete was asked for, along with the outcome.
    /// </summary>
    public class DTO_DeleteBusinessParameter : ServiceResponse { public string Guid; }

    /// <summary>
    /// SessionId ties a sign-out or session extension to the sign-in it belongs to.
    /// </summary>
    public class DTO_Audit { public AuditType AuditType; public string Message; public string SessionId; }
    /// <summary>
    /// Every filter is nullable, so a null field applies no limit on that field.
    /// </summary>
    public class DTO_AuditFilter { public DateTime? FromDate; public DateTime? ToDate; public int? UserId; public AuditType? AuditType; }
    /// <summary>
    /// The tests expect UserName in the form name (id), for example auditor (42).
    /// </summary>
    public class DTO_AuditDetails { public int Id; public int UserId; public string UserName; public AuditType AuditType; public string Message; public string SessionId; public DateTime CreatedOn; }
    /// <summary>
    /// TimeExecuted is nullable so that an activity can be stored without a duration.
    /// </summary>
    public class DTO_ActivityAudit { public int Id; public string RemoteIPAddress; public int UserId; public ActivityType ActivityType; public string Message; public double? TimeExecuted; public DateTime CreatedOn; }
    /// <summary>
    /// The mdtr prefix matches the column names, which lets Db.Query map rows onto these fields.
    /// </summary>
    public class DTO_MetaDataTableRelation { public int mdtrId; public string mdtrFromTable; public string mdtrToTable; public string mdtrJoinCondition; }
    /// <summary>
    /// The mdtc prefix matches the column names of the drill-through column rows.
    /// </summary>
    public class DTO_MetadataDrillThruColumn { public int mdtcMetaDataDrillThruSetId; public int mdtcMetaDataId; public string mdtcFieldName; public int mdtcDisplayOrder; public string mdtcColumnName; }

    /// <summary>
    /// Carries the request in and the outcome back out: RunId, Status and Message are written onto
    /// the same object the caller passed.
    /// </summary>
    public class DTO_AutoTest { public int RunId; public string RunName; public List<int> VisualUnitIds; public AutoTestStatus Status; public string Message; public List<DTO_RunReportMapping> ReportMappings; }
    public class DTO_RunDetail { public int Id; public string RunName; public AutoTestStatus Status; public int UserId; public DateTime StartedOn; public DateTime? EndedOn; }
    /// <summary>
    /// Holds one report's result inside a run; Message holds the outcome text, such as 3 rows in
    /// the tests.
    /// </summary>
    public class DTO_RunReportMapping { public int Id; public int RunId; public int VisualUnitId; public AutoTestStatus Status; public string Message; }

    public class DTO_AdminTool { public int Id; public string Guid; public string Name; public string Description; public int RoleId; public string Script; public List<KeyValueItem> Parameters; public string Filter; }
    public class DTO_GetAdminTool : ServiceResponse { public DTO_AdminTool AdminTool; }
    /// <summary>
    /// Data holds a list of row lists, that is, one list of rows for each result set the script
    /// returns.
    /// </summary>
    public class DTO_RunAdminTool : ServiceResponse { public string Filter; public List<List<Dictionary<string, object>>> Data; }

    /// <summary>
    /// Fields describes the columns of TableName, one of which is flagged IsPrimaryKey; rows are
    /// edited and looked up through that field.
    /// </summary>
    public class DTO_AppDimension { public int Id; public string Guid; public string Name; public string TableName; public bool Enabled; public List<DTO_AppDimensionField> Fields; }
    /// <summary>
    /// When PulldownSQL is set, it is the query that supplies the field's choice list.
    /// </summary>
    public class DTO_AppDimensionField { public int Id; public int AppDimensionId; public string Name; public string Type; public bool IsPrimaryKey; public string PulldownSQL; }
    /// <summary>
    /// TotalRows counts every row, while Rows holds only the page picked by PageNumber and
    /// PageSize.
    /// </summary>
    public class DTO_GetAppDimensionValues : ServiceResponse { public DTO_AppDimension Dimension; public List<Dictionary<string, object>> Rows; public int TotalRows; public int PageNumber; public int PageSize; }
    public class DTO_AppDimensionRow { public string AppDimensionGuid; public int Key; }
    /// <summary>
    /// Row is dynamic so that callers can read columns by name, as the tests do with Row.Code.
    /// </summary>
    public class DTO_DimensionRow : ServiceResponse { public dynamic Row; }
    public class DTO_AppDimensionFieldPulldownValuesRequest { public string AppDimensionGuid; public string FieldName; }
    public class DTO_GetAppDimensionFieldPulldownValues : ServiceResponse { public List<KeyValueItem> Values; }
    /// <summary>
    /// Values holds column-name/value pairs; for an edit, one pair must give the primary key.
    /// </summary>
    public class DTO_EditAppDimensionRow { public string AppDimensionGuid; public List<KeyValueItem> Values; }
    /// <summary>
    /// Filters holds column-name/text pairs; the tests expect a match on part of the value and
    /// expect an invalid column name to be rejected.
    /// </summary>
    public class DTO_FilterAppDimensionValues : ServiceResponse { public string AppDimensionGuid; public List<KeyValueItem> Filters; public List<Dictionary<string, object>> Rows; public int TotalRows; }
    /// <summary>
    /// Configuration is JSON text that names a dimension, a key field and a value field.
    /// </summary>
    public class DTO_DataMapperTool { public int Id; public string Name; public string Configuration; }
    /// <summary>
    /// key names a data mapper tool, and values holds pairs of old key and new value.
    /// </summary>
    public class DTO_keyValues { public string key; public List<KeyValueItem> values; }

    /// <summary>
    /// CaseId is the case's text key and Id is its row id; ParentCaseId links a case to a parent
    /// case.
    /// </summary>
    public class DTO_AP_StatCase { public int Id; public string CaseId; public string ParentCaseId; public string Status; public int Priority; public string SiteCode; public string PatientName; public int CreatedBy; public DateTime CreatedOn; public DateTime UpdatedOn; public bool IsLocalRead; }
    public class DTO_NTSPCaseNote { public int Id; public string CaseId; public string NoteType; public string Note; public int UserId; public DateTime CreatedOn; }
    public class DTO_NTSPCase { public string CaseId; public List<DTO_NTSPCaseNote> Notes; }
    /// <summary>
    /// Form names the form an element belongs to, such as PSFS or NTSP, and Value holds display
    /// text.
    /// </summary>
    public class DTO_NTSPElement { public int Id; public string Form; public int Hint; public string Key; public string Value; }
    public class DTO_StagingMapping { public int Id; public string Source; public string Target; }
    public class DTO_NTSPUI_ElementList { public List<UI_ElementList> ElementLists; }
    public class DTO_PSFSUI_ElementList { public List<UI_ElementList> ElementLists; }
    public class DTO_ChartSwitch { public bool AllowSwitch; }
    public class DTO_ChartSettings { }
    public class DTO_VisualUnitDetail { }
    public class SearchColumnValues { }
    public class DTO_DrillThruSetForPresentation { }
    public class DTO_FinancialTransaction { }
    public class DTO_CaseNote { }

    /// <summary>
    /// Writer is marked JsonIgnore so that Newtonsoft leaves the open stream out whenever the
    /// object is serialised.
    /// </summary>
    public class DTO_ObjectStorageAbstraction { public int Id; public string Guid; public string FileName; public byte[] Content; public string CloudIdentifier; public string TempFilePath; [JsonIgnore] public StreamWriter Writer; }
    public class RequestPdfCreate { public string Title; public string Content; }
    public class Request_ContactSupport { public string Email; public string Subject; public string Message; }
    public class Response_ContactSupport : ServiceResponse { }
    /// <summary>
    /// Valid maps each requested guid to true or false; the tests read its Values in the same order
    /// as ClientGuids.
    /// </summary>
    public class DTO_ValidateClientGuids { public List<string> ClientGuids; public Dictionary<string, bool> Valid; }
}

namespace DataTransferObjects
{
    /// <summary>
    /// Sits in its own namespace without the ValtaTo prefix, so callers need that namespace
    /// imported separately.
    /// </summary>
    public class DTO_TableSettings { }
}

namespace ValtaTo.BusinessLayer.Utils
{
    public class ClientDtoRequest { }
    /// <summary>
    /// Names ServiceResponse by its full name because this namespace does not import the DTO
    /// namespace.
    /// </summary>
    public class ClientDtoResponse : ValtaTo.DataTransferObjects.ServiceResponse { }
}
