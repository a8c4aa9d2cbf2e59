/*
 * Declares a client-side events collector whose only member, Initialize, has an empty body.
 */
using ValtaTo.BusinessLayer.ClientsideEventsPS;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;

namespace ValtaTo.BusinessLayer
{
    public class ClientsideEventsCollectorBL
    {
        public static void Initialize()
        {
        }
    }
}
