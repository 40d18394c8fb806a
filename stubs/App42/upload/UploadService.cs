// Stands in for the App42 SDK's UploadService (com.shephertz.app42.paas.sdk.csharp.upload): files
// uploaded by a user, recorded in the stand-in's store file with their content in
// "<store file>.files/"; answers through the callback before returning.
using System;
using System.Collections.Generic;
using System.IO;

namespace com.shephertz.app42.paas.sdk.csharp.upload
{
    public class UploadService
    {
        internal UploadService() { }

        /// <summary>Answers an Upload whose file list holds that user's file; App42NotFoundException (2200) when there is none.</summary>
        public void GetFileByUser(string name, string userName, App42CallBack callBack)
        {
            App42Store.Call(callBack, false, data =>
            {
                App42Store.Require(name, "name");
                App42Store.Require(userName, "userName");
                StoredUpload stored = data.Uploads.Find(u => u.Name == name && u.UserName == userName);
                if (stored == null)
                    throw new App42NotFoundException("File by the name '" + name + "' for the user '" + userName + "' does not exist.",
                        App42ErrorCodes.FileNotFound);
                string path = Path.GetFullPath(Path.Combine(App42Store.FilesDirectory, stored.File));
                string url = new Uri(path).AbsoluteUri;
                return new Upload(new List<Upload.File> { new Upload.File(url, stored.Description) });
            });
        }
    }
}
