// Replaces the NCMB mobile backend's server: each class's records kept in one local file. Not the
// backend itself.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace NCMB
{
    /// <summary>
    /// The backend's data: each class's records, kept in one file in DataFolder so that a later
    /// launch finds what earlier ones saved. The class "user" holds the accounts.
    /// </summary>
    public static class NCMBServer
    {
        public static string DataFolder = "save/backend";

        private static string FilePath => Path.Combine(DataFolder, "backend.json");

        /// <summary>A class's records, each with its objectId; the users' passwords are left out.</summary>
        internal static IEnumerable<Dictionary<string, object>> Find(string className) =>
            Records(Load(), className).Select(WithoutPassword);

        /// <summary>Stores the fields on the record with that objectId, or on a new record; gives its objectId.</summary>
        internal static string Save(string className, string objectId, Dictionary<string, object> fields)
        {
            var data = Load();
            var records = Records(data, className);
            var record = records.FirstOrDefault(stored => (string)stored["objectId"] == objectId);
            if (record == null)
            {
                objectId = System.Guid.NewGuid().ToString("N").Substring(0, 16);
                record = new Dictionary<string, object> { ["objectId"] = objectId };
                records.Add(record);
            }
            foreach (var field in fields) record[field.Key] = field.Value;
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
            return objectId;
        }

        /// <summary>The user with that name and password, without the password, or null.</summary>
        internal static Dictionary<string, object> LogIn(string userName, string password)
        {
            var user = Records(Load(), "user").FirstOrDefault(stored => Equals(stored["userName"], userName) && Equals(stored["password"], password));
            return user == null ? null : WithoutPassword(user);
        }

        private static Dictionary<string, object> WithoutPassword(Dictionary<string, object> record) =>
            record.Where(field => field.Key != "password").ToDictionary(field => field.Key, field => field.Value);

        private static List<Dictionary<string, object>> Records(Dictionary<string, List<Dictionary<string, object>>> data, string className)
        {
            if (!data.TryGetValue(className, out var records)) data[className] = records = new List<Dictionary<string, object>>();
            return records;
        }

        private static Dictionary<string, List<Dictionary<string, object>>> Load()
        {
            var data = new Dictionary<string, List<Dictionary<string, object>>>();
            if (!File.Exists(FilePath)) return data;
            using (var document = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                foreach (var records in document.RootElement.EnumerateObject())
                {
                    data[records.Name] = records.Value.EnumerateArray()
                        .Select(record => record.EnumerateObject().ToDictionary(field => field.Name, field => Value(field.Value))).ToList();
                }
            }
            return data;
        }

        /// <summary>A field read back keeps its kind: bool, whole number, number or text.</summary>
        private static object Value(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number: return value.TryGetInt64(out long whole) ? whole : value.GetDouble();
                case JsonValueKind.String: return value.GetString();
                default: return null;
            }
        }
    }
}
