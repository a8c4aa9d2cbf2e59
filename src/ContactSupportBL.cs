/*
 * Handles contact-support requests; AddContactSupport returns null for every request and
 * Initialize does nothing, so this code sends no mail.
 */
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using System.Net.Mail;

namespace ValtaTo.BusinessLayer
{
    public class ContactSupportBL
    {
        public const string Ruleset_ContactSupport = "ContactSupport";

        public static void Initialize()
        {
        }

        public static Response_ContactSupport AddContactSupport(Request_ContactSupport request)
        {
            return null;
        }
    }
}
