/*
 * Groups static operations on storage-abstraction objects: temporary writers, object lifecycle and
 * cache reads, cloud transfer and PDF processing. Objects live in the StorageObject table and, once
 * read or written, in the process's MemoryCache; the cloud connector is configured by the
 * CloudConfiguration setting (JSON).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using Newtonsoft.Json.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using System.Text;
using System.Threading.Tasks;
using ValtaTo.BusinessLayer;
using ValtaTo.DataLayer;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities;

namespace ValtaTo.BusinessLayer
{
    public class AbstractionBL
    {
        private const string CachePrefix = "ALObject_";

        public static void Initialize() { }

        public static DTO_ObjectStorageAbstraction CreateTemporaryStreamWriter(DTO_ObjectStorageAbstraction obj)
        {
            obj.TempFilePath = Path.GetTempFileName();
            obj.Writer = new StreamWriter(obj.TempFilePath);
            return obj;
        }

        /// <summary>
        /// Closes the temporary writer and takes what was written as the object's content.
        /// </summary>
        public static void CloseTemporaryStreamWriter(DTO_ObjectStorageAbstraction obj)
        {
            obj.Writer.Dispose();
            obj.Writer = null;
            obj.Content = File.ReadAllBytes(obj.TempFilePath);
            File.Delete(obj.TempFilePath);
        }

        public static DTO_ObjectStorageAbstraction CreateObject(DTO_ObjectStorageAbstraction obj)
        {
            obj.Guid = obj.Guid ?? Guid.NewGuid().ToString();
            obj.Id = Db.Insert("INSERT INTO StorageObject(Guid, FileName, Content, CreatedOn) VALUES(@p0, @p1, @p2, @p3)", obj.Guid, obj.FileName, obj.Content ?? new byte[0], DateTime.UtcNow);
            MemoryCache.Default.Set(CachePrefix + obj.Guid, obj, DateTimeOffset.MaxValue);
            return obj;
        }

        /// <summary>
        /// The object by guid, from the cache first, else from the table; null when unknown.
        /// </summary>
        public static DTO_ObjectStorageAbstraction ReadObject(DTO_ObjectStorageAbstraction obj)
        {
            var found = ReadFromCache(obj) ?? Db.First<DTO_ObjectStorageAbstraction>("SELECT * FROM StorageObject WHERE Guid = @p0", obj.Guid);
            if (found != null)
                MemoryCache.Default.Set(CachePrefix + found.Guid, found, DateTimeOffset.MaxValue);
            return found;
        }

        protected static DTO_ObjectStorageAbstraction ReadFromCache(DTO_ObjectStorageAbstraction obj)
        {
            if (obj.Guid == null)
                return null;
            return MemoryCache.Default.Get(CachePrefix + obj.Guid) as DTO_ObjectStorageAbstraction;
        }

        public static DTO_ObjectStorageAbstraction ReadALObjectFromDBUsingFileName(string filename)
        {
            return Db.First<DTO_ObjectStorageAbstraction>("SELECT * FROM StorageObject WHERE FileName = @p0 ORDER BY Id DESC", filename);
        }

        /// <summary>
        /// Writes the cached objects, as callers have changed them, back to the table.
        /// </summary>
        public static void UpdateObject()
        {
            foreach (var cached in MemoryCache.Default.Where(c => c.Key.StartsWith(CachePrefix)).Select(c => (DTO_ObjectStorageAbstraction)c.Value))
                Db.Execute("UPDATE StorageObject SET FileName = @p0, Content = @p1 WHERE Guid = @p2", cached.FileName, cached.Content ?? new byte[0], cached.Guid);
        }

        public static void DeleteObject(DTO_ObjectStorageAbstraction obj)
        {
            Db.Execute("DELETE FROM StorageObject WHERE Guid = @p0", obj.Guid);
            MemoryCache.Default.Remove(CachePrefix + obj.Guid);
        }

        public static void DeleteObjectBySourceFilename(string fromFileName)
        {
            foreach (var row in Db.Rows("SELECT Guid FROM StorageObject WHERE FileName = @p0", fromFileName))
                DeleteObject(new DTO_ObjectStorageAbstraction { Guid = (string)row["Guid"] });
        }

        private static CloudConnector Connector()
        {
            return CloudConnectorFactoryBL.getCloudConnector(JObject.Parse(AppSettingBL.GetAppSetting("CloudConfiguration", "{}")));
        }

        /// <summary>
        /// Uploads the object's content under its CloudIdentifier.
        /// </summary>
        public static void UploadToCloud(DTO_ObjectStorageAbstraction obj)
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, obj.Content);
            try { Connector().uploadFile(path, obj.CloudIdentifier); }
            finally { File.Delete(path); }
        }

        /// <summary>
        /// Downloads the object's CloudIdentifier into its content.
        /// </summary>
        public static void ReadFromCloud(DTO_ObjectStorageAbstraction obj)
        {
            var path = Connector().downloadFile(obj.CloudIdentifier, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), CloudFileDownloadOverwriteOptions.OVERWRITE).Result;
            obj.Content = File.ReadAllBytes(path);
            File.Delete(path);
        }

        /// <summary>
        /// Deletes the listed files, keyed by their cloud folder.
        /// </summary>
        public static void DeleteFromCloud(Dictionary<string, ArrayList> delfiles)
        {
            var connector = Connector();
            foreach (var folder in delfiles)
                foreach (var file in folder.Value)
                    connector.deleteFile(folder.Key, file.ToString());
        }

        /// <summary>
        /// Writes the request's title and lines of text to a PDF at tempFileName, a new page
        /// whenever one is full. A problem is appended to issues, which is returned.
        /// </summary>
        public static async Task<StringBuilder> StartPDFProcessing(RequestPdfCreate request, string tempFileName, StringBuilder issues)
        {
            try
            {
                using (var document = new PdfDocument())
                {
                    document.Info.Title = request.Title ?? "";
                    var font = new XFont("DejaVu Sans", 11);
                    XGraphics graphics = null;
                    double y = double.MaxValue;
                    foreach (var line in new[] { request.Title ?? "" }.Concat((request.Content ?? "").Split('\n')))
                    {
                        if (y > 800)
                        {
                            graphics?.Dispose();
                            graphics = XGraphics.FromPdfPage(document.AddPage());
                            y = 40;
                        }
                        graphics.DrawString(line.TrimEnd('\r'), font, XBrushes.Black, 40, y);
                        y += 16;
                    }
                    graphics.Dispose();
                    await Task.Run(() => document.Save(tempFileName));
                }
            }
            catch (Exception ex)
            {
                Log4NetLogger.LogError("PDF processing failed", ex);
                issues.AppendLine(ex.Message);
            }
            return issues;
        }
    }
}
