/*
 * Validates client guids and lists listeners for a user. Both static methods return null without
 * reading their arguments, and the class keeps no state.
 */
using ValtaTo.BusinessLayer.Accesspoints;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using ValtaTo.Utilities.Helper;

namespace ValtaTo.BusinessLayer
{
    public class CustomerBL
    {
        public static DTO_ValidateClientGuids ValidateClientGuids(DTO_ValidateClientGuids request)
        {
            return null;
        }

        public static Response_GetListeners GetListeners(DTO_User userContext)
        {
            return null;
        }
    }
}
