/*
 * The CloudConnector of S3 storage (AWSSDK.S3). setup reads bucket, region, accessKey, secretKey
 * and an optional serviceUrl (an S3-compatible server) from the JSON configuration.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Newtonsoft.Json.Linq;
using Valtato.Utilities;

namespace ValtaTo.BusinessLayer
{
    public class S3CloudConnector : CloudConnector
    {
        /// <summary>
        /// The three fields are set by setup, so setup has to run before any transfer call, or
        /// client is still null.
        /// </summary>
        private JObject configuration;
        private AmazonS3Client client;
        private string bucket;

        public void setup(JObject setupConfiguration)
        {
            configuration = setupConfiguration;
            bucket = (string)configuration["bucket"];
            // Builds the client straight away, so the connector can be used as soon as setup
            // returns.
            obtainSessionCredentials("static");
        }

        public void obtainSessionCredentials(string mode)
        {
            // The region falls back to us-east-1 when the configuration gives none.
            var config = new AmazonS3Config { AuthenticationRegion = (string)configuration["region"] ?? "us-east-1" };
            if (configuration["serviceUrl"] != null)
            {
                // With a service URL, requests go to that server, and path-style addressing puts
                // the bucket in the path instead of the host name, which S3-compatible servers
                // commonly expect.
                config.ServiceURL = (string)configuration["serviceUrl"];
                config.ForcePathStyle = true;
            }
            else
                config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(config.AuthenticationRegion);
            client = new AmazonS3Client(new BasicAWSCredentials((string)configuration["accessKey"], (string)configuration["secretKey"]), config);
        }

        public void uploadFile(string fileLocation, string cloudIdentifier)
        {
            // Blocks until the upload finishes; with Wait, a failure surfaces as an
            // AggregateException.
            client.PutObjectAsync(new PutObjectRequest { BucketName = bucket, Key = cloudIdentifier, FilePath = fileLocation }).Wait();
        }

        public async Task<string> downloadFile(string cloudIdentifier, string downloadPath, CloudFileDownloadOverwriteOptions overwrite = CloudFileDownloadOverwriteOptions.DO_NOT_OVERWRITE)
        {
            // With DO_NOT_OVERWRITE and an existing file, the path is returned at once and storage
            // is not contacted.
            if (overwrite == CloudFileDownloadOverwriteOptions.DO_NOT_OVERWRITE && File.Exists(downloadPath))
                return downloadPath;
            using (var response = await client.GetObjectAsync(bucket, cloudIdentifier))
            using (var file = File.Create(downloadPath))
                await response.ResponseStream.CopyToAsync(file);
            return downloadPath;
        }

        public void deleteFile(string folder, string file)
        {
            // The key is built by joining folder and file with a single slash, so ("docs/",
            // "a.txt") and ("docs", "a.txt") both delete docs/a.txt, and an empty folder deletes
            // a.txt.
            client.DeleteObjectAsync(bucket, string.IsNullOrEmpty(folder) ? file : folder.TrimEnd('/') + "/" + file).Wait();
        }

        public async Task<List<CloudItem>> listFiles(string path)
        {
            var response = await client.ListObjectsV2Async(new ListObjectsV2Request { BucketName = bucket, Prefix = path });
            // S3Objects can come back null for an empty listing, so an empty list stands in; the
            // nullable Size and LastModified become 0 and default.
            return (response.S3Objects ?? new List<S3Object>()).Select(o => new CloudItem { Name = o.Key, Size = o.Size ?? 0, LastModified = o.LastModified ?? default }).ToList();
        }
    }
}
