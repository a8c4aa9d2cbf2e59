/*
 * Abstract class with only static members; getCloudConnector builds the connector of the
 * provider named in the JSON parameters.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer
{
    public abstract class CloudConnectorFactoryBL
    {

        public const string ERR_INVALID_CLOUD_SERVICE_PROVIDER = "Invalid Value for Cloud Service Provider";

        public static Dictionary<string, string> Validation_err_message_hints;

        /// <summary>
        /// An S3 connector set up from the parameters when the provider is S3 (or AWS); else
        /// ArgumentException(ERR_INVALID_CLOUD_SERVICE_PROVIDER).
        /// </summary>
        public static CloudConnector getCloudConnector(JObject cloudParams)
        {
            var provider = ((string)cloudParams["provider"] ?? "").ToUpperInvariant();
            if (provider != "S3" && provider != "AWS")
                throw new System.ArgumentException(ERR_INVALID_CLOUD_SERVICE_PROVIDER);
            CloudConnector connector = new S3CloudConnector();
            connector.setup(cloudParams);
            return connector;
        }
    }
}
