/*
 * Small services the business classes name by namespace: the admin tool command builder, the
 * SMTP sender, the client-side events collector, the listener response and the activity types.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;

namespace ValtaTo.BusinessLayer.Misc
{
    public static class ScriptCommandBuilder
    {
        /// <summary>
        /// Turns each @Name of a tool's script into a positional parameter and collects its value
        /// from the tool parameters; a name with no parameter throws KeyNotFoundException.
        /// </summary>
        public static string BuildCommand(string script, List<KeyValueItem> parameters, List<object> values)
        {
            return Regex.Replace(script, @"@(\w+)", m =>
            {
                var parameter = parameters?.FirstOrDefault(p => string.Equals(p.Key, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                if (parameter == null)
                    throw new KeyNotFoundException(m.Groups[1].Value);
                values.Add(parameter.Value);
                return "@p" + (values.Count - 1);
            });
        }
    }
}

namespace ValtaTo.BusinessLayer.EmailService
{
    public static class EmailSender
    {
        /// <summary>
        /// Sends one plain mail through the SMTP server named by the SmtpHost and SmtpPort settings.
        /// </summary>
        public static void Send(string to, string subject, string body)
        {
            using (var client = new SmtpClient(AppSettingBL.GetAppSetting("SmtpHost", "localhost"), int.Parse(AppSettingBL.GetAppSetting("SmtpPort", "25"))))
            using (var message = new MailMessage(AppSettingBL.GetAppSetting("SmtpFrom", "noreply@localhost"), to, subject, body))
            {
                client.Send(message);
            }
        }
    }
}

namespace ValtaTo.BusinessLayer.ClientsideEventsPS
{
    /// <summary>
    /// Collects events sent by the browser and writes them to the ClientsideEvents table in the background.
    /// </summary>
    public static class ClientsideEventsCollector
    {
        private static readonly ConcurrentQueue<KeyValueItem> events = new ConcurrentQueue<KeyValueItem>();
        private static System.Threading.Thread drain;

        public static void Start()
        {
            drain = drain ?? BackgroundQueue.StartDrain(events, e => Db.Execute("INSERT INTO ClientsideEvents(EventType, Payload, CreatedOn) VALUES(@p0, @p1, @p2)", e.Key, e.Value, DateTime.UtcNow));
        }

        public static void Collect(string eventType, string payload)
        {
            events.Enqueue(new KeyValueItem { Key = eventType, Value = payload });
        }
    }
}

namespace ValtaTo.BusinessLayer.Accesspoints
{
    public class Response_GetListeners : ServiceResponse
    {
        public List<KeyValueItem> Listeners;
    }
}

namespace ValtaTo.CommonPlatform
{
    public enum ActivityType
    {
        API_Access,
        Exception,
        BrowserDetails
    }
}
