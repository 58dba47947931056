// Replaces the NCMB SDK: a record of a backend class, saved through NCMBServer. Not the SDK itself.
using System.Collections.Generic;

namespace NCMB
{
    public class NCMBObject
    {
        private readonly string className;
        protected readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public NCMBObject(string className)
        {
            this.className = className;
        }

        public string ObjectId { get; private set; }

        public object this[string key]
        {
            get => fields[key];
            set => fields[key] = value;
        }

        public void Add(string key, object value) => fields.Add(key, value);

        public void SaveAsync() => SaveAsync(null);

        /// <summary>A new object gets a new objectId; one that has an objectId updates its stored fields.</summary>
        public void SaveAsync(NCMBCallback callback)
        {
            ObjectId = NCMBServer.Save(className, ObjectId, fields);
            callback?.Invoke(null);
        }

        /// <summary>Takes the objectId and fields of a stored record.</summary>
        internal NCMBObject Fill(Dictionary<string, object> record)
        {
            foreach (var field in record)
            {
                if (field.Key == "objectId") ObjectId = (string)field.Value;
                else fields[field.Key] = field.Value;
            }
            return this;
        }
    }
}
