/*
 * Provides static operations for STAT case records: listing, reading and saving cases, their
 * notes, symptoms and provider notes, linking and merging cases, UI element lists and form
 * rendering. Every method returns null, false or 0 without touching its arguments. Ping is the
 * only instance member, so it needs an object, while the rest are called on the type. The static
 * lists and hint map have no initializers and stay null until assigned elsewhere.
 */
using System.Collections.Generic;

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
            return false;
        }

        public string Ping()
        {
            return null;
        }

        public static List<DTO_AP_StatCase> GetStatCaseList(DTO_AP_StatCase record, DTO_User userContext)
        {
            return null;
        }

        public static DTO_AP_StatCase GetStatCase(DTO_AP_StatCase record, DTO_User userContext)
        {
            return null;
        }

        /// <summary>
        /// addtooutqueue defaults to true and isLocalReadCase to false; neither flag, nor the
        /// record, affects the null result.
        /// </summary>
        public static DTO_AP_StatCase AddUpdateStatCase(DTO_AP_StatCase record, DTO_User userObject, bool addtooutqueue = true, bool isLocalReadCase = false)
        {
            return null;
        }

        public static FoundationsResponse.RunActivePanel RunStatCase_Form(DTO_VisualUnit dtoVisualUnit, DTO_User currentUser, FoundationsRequest.RunActivePanelWithId clientDtoRequest)
        {
            return null;
        }

        /// <summary>
        /// Takes the rendering context for a panel's actions section, with dashboardAppGuid
        /// optional and null by default; it returns null for every input.
        /// </summary>
        public static string GetActionsDisplaySection_ActivePanel(DTO_VisualUnit dtoVisualUnit, DTO_User userContext, VisualUnitViewerType viewerType, List<VisualUnitViewerType> availableChartTypes, int totalRows, DTO_ChartSwitch chartSwitch, string includeInEmail, PrivacyLock lockStatus, string dashboardAppGuid = null)
        {
            return null;
        }

        public static DTO_NTSPUI_ElementList GetNTSPUI_ElementList()
        {
            return null;
        }

        /// <summary>
        /// Returns 0 whatever key-value items, user or form guid are passed.
        /// </summary>
        public static int SaveCase(List<KeyValueItem> request, DTO_User currentUser, string formGuid)
        {
            return 0;
        }

        public static DTO_NTSPCaseNote SaveCaseNote(DTO_NTSPCaseNote request)
        {
            return null;
        }

        public static bool IsExistPSFS(string caseId)
        {
            return false;
        }

        public static List<KeyValueItem> GetCaseDetails(string caseId, string FormGuid)
        {
            return null;
        }

        public static List<int> GetCaseSymptoms(string caseId)
        {
            return null;
        }

        /// <summary>
        /// isFollowUpCase defaults to false; neither the note-type list nor the flag is read, and
        /// the result is null.
        /// </summary>
        public static List<DTO_NTSPCaseNote> GetCaseNotes(string caseId, List<string> NoteTypes, bool isFollowUpCase = false)
        {
            return null;
        }

        public static List<DTO_NTSPCase> GetProviderNotes(string caseId, List<string> NoteTypes)
        {
            return null;
        }

        /// <summary>
        /// Returns null, so a caller that uses the result as a new case id receives no id.
        /// </summary>
        public static string GenerateCaseId()
        {
            return null;
        }

        public static bool LinkCaseToParent(string caseId, string parentCaseId, DTO_User currentUser)
        {
            return false;
        }

        public static bool MergeCases(string sourceCaseId, string targetCaseId, DTO_User currentUser)
        {
            return false;
        }

        public static DTO_PSFSUI_ElementList GetPSFSUI_ElementList()
        {
            return null;
        }
    }
}
