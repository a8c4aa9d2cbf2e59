/*
 * Declares a client-side events collector; Initialize starts the collector that writes the
 * browser's events to the ClientsideEvents table.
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
            ClientsideEventsCollector.Start();
        }
    }
}
