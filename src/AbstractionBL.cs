/*
 * Groups static operations on storage-abstraction objects: temporary writers, object lifecycle and
 * cache reads, cloud transfer and PDF processing. Every method here either has an empty body or
 * returns null. No state is shared and no call order is required. Callers get null for every
 * object result, and the PDF method gives them a task that yields null.
 */
using System.Collections;
using System.Collections.Generic;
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
        public static void Initialize() { }

        public static DTO_ObjectStorageAbstraction CreateTemporaryStreamWriter(DTO_ObjectStorageAbstraction obj)
        {
            return null;
        }

        public static void CloseTemporaryStreamWriter(DTO_ObjectStorageAbstraction obj)
        {
        }

        public static DTO_ObjectStorageAbstraction CreateObject(DTO_ObjectStorageAbstraction obj)
        {
            return null;
        }

        public static DTO_ObjectStorageAbstraction ReadObject(DTO_ObjectStorageAbstraction obj)
        {
            return null;
        }

        protected static DTO_ObjectStorageAbstraction ReadFromCache(DTO_ObjectStorageAbstraction obj)
        {
            return null;
        }

        public static DTO_ObjectStorageAbstraction ReadALObjectFromDBUsingFileName(string filename)
        {
            return null;
        }

        public static void UpdateObject()
        {
        }

        public static void DeleteObject(DTO_ObjectStorageAbstraction obj)
        {
        }

        public static void DeleteObjectBySourceFilename(string fromFileName)
        {
        }

        public static void UploadToCloud(DTO_ObjectStorageAbstraction obj)
        {
        }

        public static void ReadFromCloud(DTO_ObjectStorageAbstraction obj)
        {
        }

        public static void DeleteFromCloud(Dictionary<string, ArrayList> delfiles)
        {
        }

        /// <summary>
        /// Marked async but contains no await, so it runs synchronously and hands back an
        /// already-completed task whose result is null. The issues builder passed in is neither
        /// returned nor changed.
        /// </summary>
        public static async Task<StringBuilder> StartPDFProcessing(RequestPdfCreate request, string tempFileName, StringBuilder issues)
        {
            return null;
        }
    }
}
