// Stand-in for the backend's database: the records of each data set as JSON objects, loaded from
// data/*.json and changed by what the app posts (kept in memory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace FieldForceServer
{
    internal sealed class Store
    {
        public static readonly JsonNodeOptions Options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        // Key field of each data set ("a+b": both fields); records of other sets are keyed by arrival.
        private static readonly Dictionary<string, string> Keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["users"] = "EmailAddress", ["fieldforce"] = "EmailAddress", ["fflocations"] = "UserEmail",
            ["callreports"] = "doctorCallReportGuid+ProductCode", ["schedules"] = "LogId", ["scheduledoctors"] = "scheduleDoctorGuid",
            ["notifications"] = "Popupid", ["quiz"] = "quizCode", ["chemistexceptions"] = "uuid", ["fmcg"] = "uuid",
            ["doctoradditions"] = "doctor_addition_uuid", ["loginlogs"] = "loginLogUuid", ["tradecallreports"] = "Guid",
            ["tradeorders"] = "Guid", ["stockreports"] = "Guid", ["institutereports"] = "Guid", ["tposm"] = "Guid",
            ["pposm"] = "Guid", ["competitor"] = "Guid", ["survey"] = "Guid", ["expenses"] = "TravellingExpenseGuid",
            ["kpis"] = "kpiGuid", ["coaching"] = "FeedbackGuid",
        };

        private static readonly Regex DateToken = new Regex(@"^@(day|month)([+-]\d+)?(?::(\d+))?$");
        private static readonly Regex SpacedDate = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(\.\d+)?$");

        private readonly object _lock = new object();
        private readonly Dictionary<string, List<Record>> _sets = new Dictionary<string, List<Record>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, JsonObject> _objects = new Dictionary<string, JsonObject>(StringComparer.OrdinalIgnoreCase);
        private readonly List<(string Set, string Key, DateTime At)> _removed = new List<(string, string, DateTime)>();
        private long _seq;

        private sealed class Record
        {
            public string Key;
            public JsonObject Body;
            public DateTime Updated;
            public long Seq;
        }

        /// <summary>
        /// Each data/NAME.json is an array (data set NAME) or an object (a settings object). File
        /// records count as updated a day before the start. "@day+N", "@month-N" and "@month+N:D"
        /// strings become dates relative to today.
        /// </summary>
        public Store(string dataDir)
        {
            var fileTime = DateTime.UtcNow.AddDays(-1);
            foreach (var file in Directory.GetFiles(dataDir, "*.json"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                var node = Normalize(JsonNode.Parse(File.ReadAllText(file), Options), true);
                if (node is JsonObject obj)
                {
                    _objects[name] = obj;
                    continue;
                }
                foreach (var item in node.AsArray().ToList())
                {
                    node.AsArray().Remove(item);
                    Put(name, (JsonObject)item, fileTime);
                }
            }
        }

        public JsonObject Object(string name)
        {
            lock (_lock)
                return (JsonObject)_objects[name].DeepClone();
        }

        /// <summary>Copies of the records updated after sinceUtc, oldest first.</summary>
        public List<JsonObject> Query(string set, DateTime sinceUtc = default)
        {
            lock (_lock)
                return Set(set).Where(r => r.Updated > sinceUtc).OrderBy(r => r.Updated).ThenBy(r => r.Seq)
                    .Select(r => (JsonObject)r.Body.DeepClone()).ToList();
        }

        public JsonObject Find(string set, string key)
        {
            lock (_lock)
                return (JsonObject)Set(set).FirstOrDefault(r => Same(r.Key, key))?.Body.DeepClone();
        }

        /// <summary>Stores a record, merged into the one with the same key.</summary>
        public void Save(string set, JsonObject record)
        {
            lock (_lock)
                Put(set, (JsonObject)Normalize(record.DeepClone(), false), DateTime.UtcNow);
        }

        public bool Remove(string set, string key)
        {
            lock (_lock)
            {
                var count = Set(set).RemoveAll(r => Same(r.Key, key));
                _removed.Add((set, key, DateTime.UtcNow));
                return count > 0;
            }
        }

        public List<string> RemovedKeys(string set, DateTime sinceUtc)
        {
            lock (_lock)
                return _removed.Where(r => Same(r.Set, set) && r.At > sinceUtc).Select(r => r.Key).ToList();
        }

        private void Put(string set, JsonObject body, DateTime updated)
        {
            var key = Keys.TryGetValue(set, out var field) && field.Split('+').All(f => body[f] != null)
                ? string.Join("+", field.Split('+').Select(f => body[f].ToString())) : null;
            var records = Set(set);
            var existing = key == null ? null : records.FirstOrDefault(r => Same(r.Key, key));
            if (existing == null)
            {
                records.Add(new Record { Key = key ?? Guid.NewGuid().ToString(), Body = body, Updated = updated, Seq = ++_seq });
                return;
            }
            foreach (var property in body.ToList())
            {
                body.Remove(property.Key);
                existing.Body.Remove(property.Key);
                existing.Body[property.Key] = property.Value;
            }
            existing.Updated = updated;
            existing.Seq = ++_seq;
        }

        private List<Record> Set(string set)
        {
            if (!_sets.TryGetValue(set, out var records))
                _sets[set] = records = new List<Record>();
            return records;
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        // Date tokens (files) and "yyyy-MM-dd HH:mm:ss" (posts) become ISO dates, which both of the
        // app's JSON readers take.
        private static JsonNode Normalize(JsonNode node, bool tokens)
        {
            switch (node)
            {
                case JsonObject obj:
                    foreach (var property in obj.ToList())
                    {
                        var value = Normalize(property.Value, tokens);
                        if (!ReferenceEquals(value, property.Value))
                            obj[property.Key] = value;
                    }
                    return obj;
                case JsonArray array:
                    for (var i = 0; i < array.Count; i++)
                    {
                        var value = Normalize(array[i], tokens);
                        if (!ReferenceEquals(value, array[i]))
                            array[i] = value;
                    }
                    return array;
                case JsonValue value when value.TryGetValue<string>(out var text):
                    if (SpacedDate.IsMatch(text))
                        return JsonValue.Create(text.Replace(' ', 'T'));
                    var match = tokens ? DateToken.Match(text) : Match.Empty;
                    if (!match.Success)
                        return node;
                    var offset = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0;
                    var today = DateTime.Today;
                    DateTime date;
                    if (match.Groups[1].Value == "day")
                        date = today.AddDays(offset);
                    else
                    {
                        var month = new DateTime(today.Year, today.Month, 1).AddMonths(offset);
                        var day = match.Groups[3].Success ? int.Parse(match.Groups[3].Value) : 1;
                        date = month.AddDays(Math.Min(day, DateTime.DaysInMonth(month.Year, month.Month)) - 1);
                    }
                    return JsonValue.Create(Iso(date));
                default:
                    return node;
            }
        }

        public static string Iso(DateTime date) => date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }
}
