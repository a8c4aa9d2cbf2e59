/*
 * Abstract class with only static members; getCloudConnector returns null for every JSON parameter
 * object, so no connector is built.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer
{
    public abstract class CloudConnectorFactoryBL
    {

        public const string ERR_INVALID_CLOUD_SERVICE_PROVIDER = "Invalid Value for Cloud Service Provider";

        public static Dictionary<string, string> Validation_err_message_hints;

        public static CloudConnector getCloudConnector(JObject cloudParams)
        {
            return null;
        }
    }
}
