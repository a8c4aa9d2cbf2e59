/*
 * Declares a cloud storage contract, the overwrite choice for downloads and a service response
 * that carries one user object. The interface mixes synchronous calls with two Task-returning
 * ones, so callers must await downloadFile and listFiles but not uploadFile or deleteFile.
 */
using ValtaTo.DataTransferObjects;
using System.Linq.Expressions;
using System.ServiceProcess;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Data.Common;
using System.Runtime.Caching;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Transactions;
using Nest;
using Valtato.Utilities;

namespace ValtaTo.BusinessLayer
{
    public interface CloudConnector
    {
        void setup(JObject setupConfiguration);
        void obtainSessionCredentials(string mode);
        void uploadFile(string fileLocation, string cloudIdentifier);
        /// <summary>
        /// When the overwrite argument is left out, callers get DO_NOT_OVERWRITE.
        /// </summary>
        System.Threading.Tasks.Task<string> downloadFile(string cloudIdentifier, string downloadPath, CloudFileDownloadOverwriteOptions overwrite = CloudFileDownloadOverwriteOptions.DO_NOT_OVERWRITE);
        void deleteFile(string folder, string file);
        System.Threading.Tasks.Task<List<CloudItem>> listFiles(string path);
    }
    public enum CloudFileDownloadOverwriteOptions
    {
        DO_NOT_OVERWRITE,
        OVERWRITE
    }

    public class Response_GetUserData : DataTransferObjects.ServiceResponse
    {
        public DataTransferObjects.DTO_User UserObject;
    }
}
