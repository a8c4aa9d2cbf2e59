/*
 * Provides static operations for STAT case records: listing, reading and saving cases, their
 * notes, symptoms and provider notes, linking and merging cases, UI element lists and form
 * rendering. Ping is the only instance member, so it needs an object, while the rest are called
 * on the type. Initialize fills the static lists and the hint map from their tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using FoundationsRequest = ValtaTo.BusinessLayer.Utils.FoundationsRequest;
using FoundationsResponse = ValtaTo.BusinessLayer.Utils.FoundationsResponse;

using ValtaTo.DataTransferObjects;

using ValtaTo.BusinessLayer.Utils;
using ValtaTo.DataLayer;
using ValtaTo.Utilities;
using ValtaTo.Utilities.Helper;
using System.Web;
using System.IO.Compression;


namespace ValtaTo.BusinessLayer
{
    /// <summary>
    /// STATCaseManager Case Access Point business object
    /// </summary>
    /// <seealso cref="STATCase"/>
    public class AP_StatCaseManagerBL
    {
        /// <summary>
        /// Protected static value starting at 0 and shared by all instances and subclasses; no
        /// method here reads or changes it.
        /// </summary>
        protected static int metadatafieldkey = 0;
        public const string STATPORTAL_UNAUTHORIZED_ACCESS = "Access to STAT Porta is not authorized";
        public const string STATPORTAL_INVALID_CASEID = "Invalid Case ID";

        public static Dictionary<string, string> Validation_err_message_hints;

        public static List<DTO_NTSPElement> PatientEduFollowUps;
        public static List<DTO_StagingMapping> StagingMapping;

        public static bool Initialize(string initcontext)
        {
            Validation_err_message_hints = Db.Hints("StatCase");
            PatientEduFollowUps = Db.Query<DTO_NTSPElement>("SELECT * FROM UIElement WHERE Form = 'PatientEduFollowUp' ORDER BY Id");
            StagingMapping = Db.Query<DTO_StagingMapping>("SELECT * FROM StagingMapping ORDER BY Id");
            return true;
        }

        /// <summary>
        /// Shows that the service answers, with its current time.
        /// </summary>
        public string Ping()
        {
            return "STAT case manager answers at " + DateTime.UtcNow.ToString("o");
        }

        /// <summary>
        /// Cases matching the record's Status, SiteCode and ParentCaseId where set, newest first.
        /// </summary>
        public static List<DTO_AP_StatCase> GetStatCaseList(DTO_AP_StatCase record, DTO_User userContext)
        {
            return Db.Query<DTO_AP_StatCase>("SELECT * FROM StatCase WHERE (@p0 IS NULL OR Status = @p0) AND (@p1 IS NULL OR SiteCode = @p1) AND (@p2 IS NULL OR ParentCaseId = @p2) ORDER BY Id DESC",
                record?.Status, record?.SiteCode, record?.ParentCaseId);
        }

        public static DTO_AP_StatCase GetStatCase(DTO_AP_StatCase record, DTO_User userContext)
        {
            return Db.First<DTO_AP_StatCase>("SELECT * FROM StatCase WHERE CaseId = @p0 OR Id = @p1", record.CaseId, record.Id);
        }

        /// <summary>
        /// Inserts the case (with a new case id when it has none) or updates it by case id. A
        /// case read locally stays off the out-queue; others go on it when addtooutqueue.
        /// </summary>
        public static DTO_AP_StatCase AddUpdateStatCase(DTO_AP_StatCase record, DTO_User userObject, bool addtooutqueue = true, bool isLocalReadCase = false)
        {
            if (string.IsNullOrEmpty(record.CaseId))
                record.CaseId = GenerateCaseId();
            Db.Execute("INSERT INTO StatCase(CaseId, ParentCaseId, Status, Priority, SiteCode, PatientName, CreatedBy, CreatedOn, UpdatedOn, IsLocalRead) VALUES(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p7, @p8) "
                + "ON CONFLICT(CaseId) DO UPDATE SET ParentCaseId = @p1, Status = @p2, Priority = @p3, SiteCode = @p4, PatientName = @p5, UpdatedOn = @p7, IsLocalRead = @p8",
                record.CaseId, record.ParentCaseId, record.Status, record.Priority, record.SiteCode, record.PatientName, userObject.UserId, DateTime.UtcNow, isLocalReadCase);
            if (addtooutqueue && !isLocalReadCase)
                Db.Execute("INSERT INTO CaseOutQueue(CaseId, QueuedOn) VALUES(@p0, @p1)", record.CaseId, DateTime.UtcNow);
            return GetStatCase(new DTO_AP_StatCase { CaseId = record.CaseId }, userObject);
        }

        /// <summary>
        /// A page of the cases of the request's site as an HTML table, with the PSFS form and the actions.
        /// </summary>
        public static FoundationsResponse.RunActivePanel RunStatCase_Form(DTO_VisualUnit dtoVisualUnit, DTO_User currentUser, FoundationsRequest.RunActivePanelWithId clientDtoRequest)
        {
            int pageSize = clientDtoRequest.pageSize > 0 ? clientDtoRequest.pageSize : 10, pageNumber = Math.Max(clientDtoRequest.pageNumber, 1);
            var cases = GetStatCaseList(new DTO_AP_StatCase { SiteCode = clientDtoRequest.sitecode }, currentUser);
            var data = new StringBuilder("<table><tr><th>Case</th><th>Status</th><th>Priority</th><th>Patient</th></tr>");
            foreach (var c in cases.Skip((pageNumber - 1) * pageSize).Take(pageSize))
                data.Append("<tr><td>" + HttpUtility.HtmlEncode(c.CaseId) + "</td><td>" + HttpUtility.HtmlEncode(c.Status) + "</td><td>" + c.Priority + "</td><td>" + HttpUtility.HtmlEncode(c.PatientName) + "</td></tr>");
            var form = string.Concat(ElementLists("PSFS").SelectMany(l => l.elementList).Select(e => "<label>" + HttpUtility.HtmlEncode(e.Value) + "<input name=\"" + HttpUtility.HtmlAttributeEncode(e.Key) + "\"/></label>"));
            var viewerType = clientDtoRequest.viewerType > 0 ? (VisualUnitViewerType)clientDtoRequest.viewerType : VisualUnitViewerType.Form;
            var chartTypes = new List<VisualUnitViewerType> { VisualUnitViewerType.Table, VisualUnitViewerType.Form };
            return new FoundationsResponse.RunActivePanel
            {
                Success = true, vuDetails = dtoVisualUnit, isSingleVU = true, viewerType = viewerType, availableChartTypes = chartTypes,
                formAsHtml = "<form>" + form + "</form>", dataDisplayAsHtml = data + "</table>",
                totalRows = cases.Count, pageNumber = pageNumber, pageSize = pageSize, totalPages = (cases.Count + pageSize - 1) / pageSize,
                sortColumn = clientDtoRequest.sortColumn, sortOrder = clientDtoRequest.sortOrder,
                actionsDisplayAsHtml = GetActionsDisplaySection_ActivePanel(dtoVisualUnit, currentUser, viewerType, chartTypes, cases.Count, null, "false", dtoVisualUnit.PrivacyLock)
            };
        }

        /// <summary>
        /// Takes the rendering context for a panel's actions section, with dashboardAppGuid
        /// optional and null by default; returns the section's HTML: title and row count, a link
        /// per other viewer type unless the chart switch forbids it, the email link when
        /// includeInEmail is true, the lock status and the workspace link.
        /// </summary>
        public static string GetActionsDisplaySection_ActivePanel(DTO_VisualUnit dtoVisualUnit, DTO_User userContext, VisualUnitViewerType viewerType, List<VisualUnitViewerType> availableChartTypes, int totalRows, DTO_ChartSwitch chartSwitch, string includeInEmail, PrivacyLock lockStatus, string dashboardAppGuid = null)
        {
            var link = "<a href=\"?vu=" + dtoVisualUnit.Id + "&amp;";
            var html = new StringBuilder("<div class=\"actions\"><span class=\"title\">" + HttpUtility.HtmlEncode(dtoVisualUnit.Name) + " (" + totalRows + " rows)</span>");
            if (chartSwitch == null || chartSwitch.AllowSwitch)
                foreach (var type in availableChartTypes.Where(t => t != viewerType))
                    html.Append(link + "viewerType=" + (int)type + "\">" + type + "</a>");
            if (bool.TryParse(includeInEmail, out var email) && email)
                html.Append(link + "action=email\">Email</a>");
            html.Append("<span class=\"lock\">" + lockStatus + "</span>");
            if (!string.IsNullOrEmpty(dashboardAppGuid))
                html.Append(link + "app=" + HttpUtility.UrlEncode(dashboardAppGuid) + "\">Workspace</a>");
            return html + "</div>";
        }

        private static List<FoundationsResponse.UI_ElementList> ElementLists(string form)
        {
            return Db.Query<DTO_NTSPElement>("SELECT * FROM UIElement WHERE Form = @p0 ORDER BY Hint, Id", form).GroupBy(e => e.Hint)
                .Select(g => new FoundationsResponse.UI_ElementList { Success = true, uielement_hint = g.Key, elementList = g.Select(e => new KVPair { Key = e.Key, Value = e.Value }).ToList() }).ToList();
        }

        public static DTO_NTSPUI_ElementList GetNTSPUI_ElementList()
        {
            return new DTO_NTSPUI_ElementList { ElementLists = ElementLists("NTSP") };
        }

        /// <summary>
        /// Stores the form's items for the case named by the CaseId item (a new case when there is
        /// none), its Symptoms item (comma-separated ids) as symptoms; returns the case row id.
        /// </summary>
        public static int SaveCase(List<KeyValueItem> request, DTO_User currentUser, string formGuid)
        {
            var caseId = request.FirstOrDefault(i => i.Key == "CaseId")?.Value;
            var stored = (string.IsNullOrEmpty(caseId) ? null : GetStatCase(new DTO_AP_StatCase { CaseId = caseId }, currentUser))
                ?? AddUpdateStatCase(new DTO_AP_StatCase { CaseId = caseId, Status = "New" }, currentUser);
            Db.Execute("DELETE FROM CaseField WHERE CaseId = @p0 AND FormGuid = @p1", stored.CaseId, formGuid);
            foreach (var item in request.Where(i => i.Key != "CaseId"))
                Db.Execute("INSERT INTO CaseField(CaseId, FormGuid, Key, Value) VALUES(@p0, @p1, @p2, @p3)", stored.CaseId, formGuid, item.Key, item.Value);
            foreach (var symptom in (request.FirstOrDefault(i => i.Key == "Symptoms")?.Value ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                Db.Execute("INSERT OR IGNORE INTO CaseSymptom(CaseId, SymptomId) VALUES(@p0, @p1)", stored.CaseId, int.Parse(symptom));
            return stored.Id;
        }

        public static DTO_NTSPCaseNote SaveCaseNote(DTO_NTSPCaseNote request)
        {
            request.CreatedOn = DateTime.UtcNow;
            request.Id = Db.Insert("INSERT INTO CaseNote(CaseId, NoteType, Note, UserId, CreatedOn) VALUES(@p0, @p1, @p2, @p3, @p4)", request.CaseId, request.NoteType, request.Note, request.UserId, request.CreatedOn);
            return request;
        }

        /// <summary>
        /// Whether the case has data saved on the PSFS form (form guid from the PSFSFormGuid setting).
        /// </summary>
        public static bool IsExistPSFS(string caseId)
        {
            return Db.Scalar("SELECT 1 FROM CaseField WHERE CaseId = @p0 AND FormGuid = @p1", caseId, AppSettingBL.GetAppSetting("PSFSFormGuid", "PSFS")) != null;
        }

        public static List<KeyValueItem> GetCaseDetails(string caseId, string FormGuid)
        {
            return Db.Query<KeyValueItem>("SELECT Key, Value FROM CaseField WHERE CaseId = @p0 AND FormGuid = @p1 ORDER BY Id", caseId, FormGuid);
        }

        public static List<int> GetCaseSymptoms(string caseId)
        {
            return Db.Rows("SELECT SymptomId FROM CaseSymptom WHERE CaseId = @p0 ORDER BY SymptomId", caseId).Select(r => Convert.ToInt32(r["SymptomId"])).ToList();
        }

        /// <summary>
        /// The case's notes of the given types (all types when null); a follow-up case also gets
        /// its parent case's notes.
        /// </summary>
        public static List<DTO_NTSPCaseNote> GetCaseNotes(string caseId, List<string> NoteTypes, bool isFollowUpCase = false)
        {
            return Db.Query<DTO_NTSPCaseNote>("SELECT * FROM CaseNote WHERE (CaseId = @p0 OR (@p2 AND CaseId = (SELECT ParentCaseId FROM StatCase WHERE CaseId = @p0))) "
                + "AND (@p1 IS NULL OR NoteType IN (SELECT value FROM json_each(@p1))) ORDER BY Id", caseId, NoteTypes == null ? null : JsonConvert.SerializeObject(NoteTypes), isFollowUpCase);
        }

        /// <summary>
        /// The notes of the case and of each case linked to it as a child, per case.
        /// </summary>
        public static List<DTO_NTSPCase> GetProviderNotes(string caseId, List<string> NoteTypes)
        {
            return Db.Rows("SELECT CaseId FROM StatCase WHERE CaseId = @p0 OR ParentCaseId = @p0 ORDER BY Id", caseId)
                .Select(r => new DTO_NTSPCase { CaseId = (string)r["CaseId"], Notes = GetCaseNotes((string)r["CaseId"], NoteTypes) }).ToList();
        }

        /// <summary>
        /// A new case id, yyMMdd-XXXXXX, that no case has yet.
        /// </summary>
        public static string GenerateCaseId()
        {
            string caseId;
            do
                caseId = DateTime.UtcNow.ToString("yyMMdd") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
            while (Db.Scalar("SELECT 1 FROM StatCase WHERE CaseId = @p0", caseId) != null);
            return caseId;
        }

        private static bool AreTwoCases(string caseId, string otherCaseId)
        {
            if (caseId != otherCaseId && Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM StatCase WHERE CaseId IN (@p0, @p1)", caseId, otherCaseId)) == 2)
                return true;
            Log4NetLogger.LogError(STATPORTAL_INVALID_CASEID + ": " + caseId + ", " + otherCaseId);
            return false;
        }

        public static bool LinkCaseToParent(string caseId, string parentCaseId, DTO_User currentUser)
        {
            if (!AreTwoCases(caseId, parentCaseId))
                return false;
            return Db.Execute("UPDATE StatCase SET ParentCaseId = @p1, UpdatedOn = @p2 WHERE CaseId = @p0", caseId, parentCaseId, DateTime.UtcNow) > 0;
        }

        /// <summary>
        /// Moves the source case's notes, symptoms and the fields the target lacks to the target;
        /// the source stays as Merged under the target. False for unknown or equal ids.
        /// </summary>
        public static bool MergeCases(string sourceCaseId, string targetCaseId, DTO_User currentUser)
        {
            if (!AreTwoCases(sourceCaseId, targetCaseId))
                return false;
            return Db.Execute("UPDATE CaseNote SET CaseId = @p1 WHERE CaseId = @p0; "
                + "INSERT OR IGNORE INTO CaseSymptom(CaseId, SymptomId) SELECT @p1, SymptomId FROM CaseSymptom WHERE CaseId = @p0; DELETE FROM CaseSymptom WHERE CaseId = @p0; "
                + "UPDATE CaseField SET CaseId = @p1 WHERE CaseId = @p0 AND NOT EXISTS (SELECT 1 FROM CaseField t WHERE t.CaseId = @p1 AND t.FormGuid = CaseField.FormGuid AND t.Key = CaseField.Key); DELETE FROM CaseField WHERE CaseId = @p0; "
                + "UPDATE StatCase SET Status = 'Merged', ParentCaseId = @p1, UpdatedOn = @p2 WHERE CaseId = @p0", sourceCaseId, targetCaseId, DateTime.UtcNow) > 0;
        }

        public static DTO_PSFSUI_ElementList GetPSFSUI_ElementList()
        {
            return new DTO_PSFSUI_ElementList { ElementLists = ElementLists("PSFS") };
        }
    }
}
