// Stands in for the App42 SDK's upload answer (com.shephertz.app42.paas.sdk.csharp.upload.Upload)
// and its nested Upload.File: the uploaded files an UploadService call answers with.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.upload
{
    public class Upload
    {
        private readonly IList<File> fileList;

        internal Upload(IList<File> fileList)
        {
            this.fileList = fileList;
        }

        public IList<File> GetFileList()
        {
            return fileList;
        }

        public class File
        {
            private readonly string url;
            private readonly string description;

            internal File(string url, string description)
            {
                this.url = url;
                this.description = description;
            }

            /// <summary>A file:// URL (absolute path) of the content stored on this machine.</summary>
            public string GetUrl() { return url; }

            public string GetDescription() { return description; }
        }
    }
}
