/*
 * Validates client guids against the Customer table and lists listeners for a user. The class
 * keeps no state.
 */
using System.Linq;
using ValtaTo.BusinessLayer.Accesspoints;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using ValtaTo.Utilities.Helper;

namespace ValtaTo.BusinessLayer
{
    public class CustomerBL
    {
        /// <summary>
        /// Marks each guid valid when an active customer has it.
        /// </summary>
        public static DTO_ValidateClientGuids ValidateClientGuids(DTO_ValidateClientGuids request)
        {
            request.Valid = request.ClientGuids.Distinct().ToDictionary(g => g, g => Db.Scalar("SELECT 1 FROM Customer WHERE ClientGuid = @p0 AND Active = 1", g) != null);
            return request;
        }

        public static Response_GetListeners GetListeners(DTO_User userContext)
        {
            return new Response_GetListeners { Success = true, Listeners = Db.Query<KeyValueItem>("SELECT Name AS Key, Url AS Value FROM Listener WHERE UserId = @p0 ORDER BY Name", userContext.UserId) };
        }
    }
}
