// Stands in for the App42 SDK's StorageService (com.shephertz.app42.paas.sdk.csharp.storage): JSON
// documents per database and collection, kept in the stand-in's store file; answers through the
// callback before returning.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class StorageService
    {
        internal StorageService() { }

        /// <summary>Stores a new document under a generated id (32 hex digits); answers a Storage holding it.</summary>
        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                CheckNames(dbName, collectionName);
                JObject doc = App42Store.ParseDocument(json);
                string docId = Guid.NewGuid().ToString("N");
                Collection(data, dbName, collectionName, true)[docId] = doc;
                return Answer(docId, doc);
            });
        }

        /// <summary>Answers a Storage holding the document; App42NotFoundException (2100) when it is not there.</summary>
        public void FindDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
        {
            App42Store.Call(callBack, false, data =>
            {
                CheckNames(dbName, collectionName);
                App42Store.Require(docId, "docId");
                return Answer(docId, Find(data, dbName, collectionName, docId));
            });
        }

        /// <summary>Replaces the whole document; answers a Storage holding the new one.</summary>
        public void UpdateDocumentByDocId(string dbName, string collectionName, string docId, string newJsonDoc, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                CheckNames(dbName, collectionName);
                App42Store.Require(docId, "docId");
                JObject doc = App42Store.ParseDocument(newJsonDoc);
                Find(data, dbName, collectionName, docId);
                data.Storage[dbName][collectionName][docId] = doc;
                return Answer(docId, doc);
            });
        }

        /// <summary>
        /// Sets the given keys on the document, keeping its other keys; each value is stored as JSON of
        /// its own type (a string stays a string, even when it holds JSON text). Answers a Storage
        /// holding the whole updated document.
        /// </summary>
        public void AddOrUpdateKeys(string dbName, string collectionName, string docId, Dictionary<string, object> keys, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                CheckNames(dbName, collectionName);
                App42Store.Require(docId, "docId");
                if (keys == null || keys.Count == 0)
                    throw new App42BadParameterException("Parameter 'keys' can not be null or empty.", App42ErrorCodes.BadParameter);
                JObject doc = Find(data, dbName, collectionName, docId);
                JsonSerializer serializer = JsonSerializer.CreateDefault();
                foreach (KeyValuePair<string, object> pair in keys)
                {
                    App42Store.Require(pair.Key, "key");
                    doc[pair.Key] = pair.Value == null ? JValue.CreateNull() : Value(pair.Value, serializer);
                }
                return Answer(docId, doc);
            });
        }

        /// <summary>Removes the document; App42NotFoundException (2100) when it is not there.</summary>
        public void DeleteDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                CheckNames(dbName, collectionName);
                App42Store.Require(docId, "docId");
                Find(data, dbName, collectionName, docId);
                data.Storage[dbName][collectionName].Remove(docId);
                return new App42Response();
            });
        }

        /// <summary>A string holding a JSON array or object is stored as that JSON, as the server does.</summary>
        private static JToken Value(object value, JsonSerializer serializer)
        {
            string text = value as string;
            if (text != null && (text.StartsWith("[") || text.StartsWith("{")))
            {
                try { return JToken.Parse(text); }
                catch (JsonReaderException) { }
            }
            return JToken.FromObject(value, serializer);
        }

        private static void CheckNames(string dbName, string collectionName)
        {
            App42Store.Require(dbName, "dbName");
            App42Store.Require(collectionName, "collectionName");
        }

        private static Dictionary<string, JObject> Collection(StoreData data, string dbName, string collectionName, bool create)
        {
            Dictionary<string, Dictionary<string, JObject>> db;
            if (!data.Storage.TryGetValue(dbName, out db))
            {
                if (!create) return null;
                db = new Dictionary<string, Dictionary<string, JObject>>();
                data.Storage[dbName] = db;
            }
            Dictionary<string, JObject> collection;
            if (!db.TryGetValue(collectionName, out collection))
            {
                if (!create) return null;
                collection = new Dictionary<string, JObject>();
                db[collectionName] = collection;
            }
            return collection;
        }

        private static JObject Find(StoreData data, string dbName, string collectionName, string docId)
        {
            Dictionary<string, JObject> collection = Collection(data, dbName, collectionName, false);
            JObject doc;
            if (collection == null || !collection.TryGetValue(docId, out doc) || doc == null)
                throw new App42NotFoundException("No document by the id '" + docId + "' in database '" + dbName
                    + "', collection '" + collectionName + "'.", App42ErrorCodes.DocumentNotFound);
            return doc;
        }

        private static Storage Answer(string docId, JObject doc)
        {
            return new Storage(new List<Storage.JSONDocument> { new Storage.JSONDocument(docId, doc.ToString(Formatting.None)) });
        }
    }
}
