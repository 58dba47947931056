// Replaces the NCMB SDK: a query over a backend class's records. Not the SDK itself.
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
    public class NCMBQuery<T> where T : NCMBObject
    {
        private readonly string className;
        private readonly Dictionary<string, object> equalTo = new Dictionary<string, object>();
        private string descendingKey;

        public NCMBQuery(string className)
        {
            this.className = className;
        }

        /// <summary>The most records a find gives.</summary>
        public int Limit { get; set; } = 100;

        /// <summary>Matches a field, "objectId" too.</summary>
        public void WhereEqualTo(string key, object value) => equalTo[key] = value;

        public void OrderByDescending(string key) => descendingKey = key;

        /// <summary>
        /// This stub calls the callback at once, before FindAsync returns, unlike the SDK, which
        /// calls it when the backend answers.
        /// </summary>
        public void FindAsync(NCMBQueryCallback<T> callback) =>
            callback?.Invoke(Matches().Take(Limit).Select(record => (T)new NCMBObject(className).Fill(record)).ToList(), null);

        public void CountAsync(NCMBCountCallback callback) => callback?.Invoke(Matches().Count(), null);

        private IEnumerable<Dictionary<string, object>> Matches()
        {
            var records = NCMBServer.Find(className)
                .Where(record => equalTo.All(condition => record.TryGetValue(condition.Key, out object value) && Equals(value, condition.Value)));
            return descendingKey == null ? records
                : records.OrderByDescending(record => record.TryGetValue(descendingKey, out object value) ? value : null, Comparer<object>.Default);
        }
    }
}
