// Stand-in for the school's database behind its web services: the seeded school (school.json) held in memory as tables of JSON rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SchoolStandIn
{
    public class School
    {
        static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified });

        public JObject Data { get; }

        School(JObject data)
        {
            Data = data;
        }

        /// <summary>Loads the school from a JSON file (default: school.json beside this assembly). Dates written "@today+N [HH:mm]" are made relative to today.</summary>
        public static School Load(string file = null)
        {
            file = file ?? Path.Combine(Path.GetDirectoryName(typeof(School).Assembly.Location), "school.json");
            var text = Regex.Replace(File.ReadAllText(file), "\"@today([+-]\\d+)?( \\d\\d:\\d\\d)?\"", m =>
            {
                var d = DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0);
                if (m.Groups[2].Success)
                {
                    d = d.Add(TimeSpan.Parse(m.Groups[2].Value.Trim()));
                }
                return "\"" + d.ToString("yyyy-MM-ddTHH:mm:ss") + "\"";
            });
            return new School(JObject.Load(new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None }));
        }

        /// <summary>The rows of a table (created empty when missing).</summary>
        public JArray Table(string name)
        {
            var t = Data[name] as JArray;
            if (t == null)
            {
                Data[name] = t = new JArray();
            }
            return t;
        }

        public IEnumerable<JObject> Rows(string table)
        {
            return Table(table).Cast<JObject>();
        }

        public IEnumerable<JObject> Rows(string table, string key, object value)
        {
            var v = JToken.FromObject(value);
            return Rows(table).Where(r => JToken.DeepEquals(r[key], v) || (r[key] is JArray a && a.Any(x => JToken.DeepEquals(x, v))));
        }

        public JObject Row(string table, string key, object value)
        {
            return value == null ? null : Rows(table, key, value).FirstOrDefault();
        }

        /// <summary>Adds a row, giving it the next number in its id column.</summary>
        public JObject Add(string table, JObject row, string idKey)
        {
            row[idKey] = Rows(table).Select(r => (int?)r[idKey] ?? 0).DefaultIfEmpty(0).Max() + 1;
            Table(table).Add(row);
            return row;
        }

        public static T To<T>(JToken row)
        {
            return row == null ? default(T) : row.ToObject<T>(Json);
        }

        public static T[] To<T>(IEnumerable<JToken> rows)
        {
            return rows.Select(r => To<T>(r)).ToArray();
        }

        public static JObject From(object o)
        {
            return JObject.FromObject(o, Json);
        }
    }
}
