// Stands in for the App42 SDK's storage answer (com.shephertz.app42.paas.sdk.csharp.storage.Storage)
// and its nested JSONDocument: the documents a StorageService call answers with.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Storage
    {
        private readonly IList<JSONDocument> jsonDocList;

        internal Storage(IList<JSONDocument> jsonDocList)
        {
            this.jsonDocList = jsonDocList;
        }

        public IList<JSONDocument> GetJsonDocList()
        {
            return jsonDocList;
        }

        public class JSONDocument
        {
            private readonly string docId;
            private readonly string jsonDoc;

            internal JSONDocument(string docId, string jsonDoc)
            {
                this.docId = docId;
                this.jsonDoc = jsonDoc;
            }

            public string GetDocId() { return docId; }

            /// <summary>The document as compact JSON text.</summary>
            public string GetJsonDoc() { return jsonDoc; }
        }
    }
}
