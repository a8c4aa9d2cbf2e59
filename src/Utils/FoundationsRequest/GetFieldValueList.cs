/*
 * Request for the values of a named field, narrowed by a value string and by patient, encounter
 * and case ids, all held as strings.
 */
namespace ValtaTo.BusinessLayer.Utils.FoundationsRequest
{
    public class GetFieldValueList : ClientDtoRequest
    {
        public string fieldname { get; set; }
        public string valuestring { get; set; }
        public string patientid { get; set; }
        public string encounterid { get; set; }
        public string caseid { get; set; }
    }
}
