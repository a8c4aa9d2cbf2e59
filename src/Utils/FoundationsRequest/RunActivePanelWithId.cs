/*
 * Five request shapes derive from ClientDtoRequest and hold only auto-properties with no logic, so
 * any validation or defaulting must happen where they are consumed. Unset int and bool members
 * stay 0 or false, and unset strings stay null.
 */
namespace ValtaTo.BusinessLayer.Utils.FoundationsRequest
{
    /// <summary>
    /// Carries paging, sorting and refresh parameters alongside many case detail fields. pageSize
    /// and pageNumber are plain ints with no range check, so zero or negative values pass through
    /// unchanged.
    /// </summary>
    public class RunActivePanelWithId : ClientDtoRequest
    {
        public int dashBoardId { get; set; }
        public int visualUnitId { get; set; }
        public int tempVisualUnitId { get; set; }
        public int pageSize { get; set; }
        public int pageNumber { get; set; }
        public int viewerType { get; set; }
        public bool grandTotal { get; set; }
        public string sortColumn { get; set; }
        public string sortOrder { get; set; }
        /// <summary>
        /// Typed as int rather than bool, so nothing here limits it to 0 or 1.
        /// </summary>
        public int forceRefresh { get; set; }
        public string reasonForCall { get; set; }
        public string studyinfo { get; set; }
        public string accessionnumber { get; set; }
        public int imagecount { get; set; }
        public int priorscount { get; set; }
        public string doctorsname { get; set; }
        public string doctorsphone { get; set; }
        public string doctorspager { get; set; }
        public string technotes { get; set; }
        public bool superstat { get; set; }
        public int priority { get; set; }
        public int state { get; set; }
        public int userpersonalized { get; set; }
        public string sitecode { get; set; }
        public int site_key { get; set; }
        public string site_name { get; set; }
        public string sitecode3 { get; set; }
        public string datecode6digit { get; set; }
        public string rawcasenumber { get; set; }
        public string PatientLocation { get; set; }
        public string RadTechphone { get; set; }
    }

    /// <summary>
    /// Pairs a dashboard id and a unit id with one transaction object, and nothing here stops ft
    /// from being left null.
    /// </summary>
    public class AddFinancialTransaction : ClientDtoRequest
    {
        public int dashBoardId { get; set; }
        public int visualUnitId { get; set; }
        public DataTransferObjects.DTO_FinancialTransaction ft { get; set; }
    }

    /// <summary>
    /// Same shape as AddFinancialTransaction, with a case note in place of the transaction, and cn
    /// may also stay null.
    /// </summary>
    public class AddCaseNote : ClientDtoRequest
    {
        public int dashBoardId { get; set; }
        public int visualUnitId { get; set; }
        public DataTransferObjects.DTO_CaseNote cn { get; set; }
    }

    /// <summary>
    /// Every member is a string, including the keys and the procedure id, so numeric-looking ids
    /// arrive unparsed.
    /// </summary>
    public class UpdatePatientProcedure : ClientDtoRequest
    {
        public string reasonforcall { get; set; }
        public string fieldname { get; set; }
        public string newkey { get; set; }
        public string patientkey { get; set; }
        public string procedureid { get; set; }
    }
    /// <summary>
    /// searchstring is the only member of its own, and an empty or null value is not rejected here.
    /// </summary>
    public class GetAllVisualUnits : ClientDtoRequest
    {
        public string searchstring { get; set; }
    }
}
