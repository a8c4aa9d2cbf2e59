/*
 * Handles contact-support requests: each valid request is stored and mailed to the support
 * address (SupportEmail setting) through the SMTP sender.
 */
using System;
using ValtaTo.BusinessLayer.EmailService;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;
using System.Net.Mail;

namespace ValtaTo.BusinessLayer
{
    public class ContactSupportBL
    {
        public const string Ruleset_ContactSupport = "ContactSupport";

        public static string SupportAddress;

        public static void Initialize()
        {
            SupportAddress = AppSettingBL.GetAppSetting("SupportEmail", "support@localhost");
        }

        /// <summary>
        /// Refuses a request with an empty email, subject or message; else stores and mails it.
        /// </summary>
        public static Response_ContactSupport AddContactSupport(Request_ContactSupport request)
        {
            var empty = string.IsNullOrWhiteSpace(request.Email) ? "Email" : string.IsNullOrWhiteSpace(request.Subject) ? "Subject" : string.IsNullOrWhiteSpace(request.Message) ? "Message" : null;
            if (empty != null)
                return new Response_ContactSupport { Message = empty + " cannot be empty" };
            int id = Db.Insert("INSERT INTO ContactSupport(Email, Subject, Message, Sent, CreatedOn) VALUES(@p0, @p1, @p2, 0, @p3)", request.Email, request.Subject, request.Message, DateTime.UtcNow);
            try
            {
                EmailSender.Send(SupportAddress, request.Subject, "From: " + request.Email + Environment.NewLine + request.Message);
                Db.Execute("UPDATE ContactSupport SET Sent = 1 WHERE Id = @p0", id);
                return new Response_ContactSupport { Success = true, Message = "Sent" };
            }
            catch (SmtpException ex)
            {
                Log4NetLogger.LogError(Ruleset_ContactSupport, ex);
                return new Response_ContactSupport { Message = "Not sent: " + ex.Message };
            }
        }
    }
}
