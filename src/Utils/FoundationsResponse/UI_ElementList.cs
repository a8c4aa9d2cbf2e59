/*
 * Hands back a list of KVPair entries together with a single integer, uielement_hint, and holds no
 * logic.
 */
using ValtaTo.DataTransferObjects;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer.Utils.FoundationsResponse
{
    public class UI_ElementList : ClientDtoResponse
    {
        public int uielement_hint { get; set; }
        public List<KVPair> elementList { get; set; }
    }
}
