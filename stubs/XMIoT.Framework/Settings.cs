// Stand-in for the stream host's framework (XMIoT.Framework.Settings): the configuration template,
// its controls and the Populator, as plain JSON of the form {"Controls": [{"Type", "Key", "Caption", …}]}.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace XMIoT.Framework.Settings
{
    /// <summary>
    /// Settings.Parse turns a JSON template into controls, and SettingConverter builds each control
    /// from the class named by its "Type" in this namespace, setting only the properties that class
    /// has. Find searches depth-first through Group controls and Grid columns and returns the first
    /// Key match or null. Populator walks Group children but not Grid columns, writes each
    /// parameter into a control's Value, and turns bool values that fail to parse into false.
    /// Grid.Rows parses Value once and keeps the rows until Value is set again.
    /// </summary>
    [JsonConverter(typeof(SettingConverter))]
    public class Setting
    {
        public string Key { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public bool Required { get; set; }
        public string HelpText { get; set; }
        public bool Postback { get; set; }
    }

    public class Option
    {
        public string DisplayMemeber { get; set; }
        public string ValueMemeber { get; set; }
    }

    public class SelectableOption : Option
    {
    }

    public class ScriptKeyword
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }

    public class TextBox : Setting { public string Value { get; set; } }
    public class NumberBox : Setting { public string Value { get; set; } }
    public class VariableBox : Setting { public string Value { get; set; } }
    public class CheckBox : Setting { public bool Value { get; set; } }
    public class Filter : Setting { public string Value { get; set; } }

    public class DropDown : Setting
    {
        public string Value { get; set; }
        public List<Option> Options { get; set; } = new List<Option>();
    }

    public class TokenBox : Setting
    {
        public string Value { get; set; }
        public List<Option> Options { get; set; } = new List<Option>();
    }

    public class CheckList : Setting
    {
        public string Value { get; set; }
        public IEnumerable<Option> Options { get; set; } = new List<Option>();
    }

    public class ScriptBox : Setting
    {
        public string Value { get; set; }
        public List<ScriptKeyword> ScriptKeywords { get; set; } = new List<ScriptKeyword>();
    }

    public class Group : Setting
    {
        public List<Setting> Controls { get; set; } = new List<Setting>();
    }

    public class Grid : Setting
    {
        private string value;
        private List<IDictionary<string, object>> rows;

        /// <summary>The rows as the JSON text of an array of objects.</summary>
        public string Value
        {
            get => value;
            set { this.value = value; rows = null; }
        }

        public List<Setting> Columns { get; set; } = new List<Setting>();

        /// <summary>The rows of Value with plain CLR values; the same instances until Value is set again.</summary>
        [JsonIgnore]
        public IEnumerable<IDictionary<string, object>> Rows => rows ??= string.IsNullOrWhiteSpace(value)
            ? new List<IDictionary<string, object>>()
            : JArray.Parse(value).Children<JObject>()
                .Select(row => (IDictionary<string, object>)row.Properties().ToDictionary(p => p.Name, p => p.Value is JValue v ? v.Value : (object)p.Value.ToString()))
                .ToList();
    }

    public class EditList : Grid
    {
        public T Find<T>(string key) where T : Setting => (T)Settings.Find(Columns, key);
    }

    public class Settings
    {
        public List<Setting> Controls { get; set; } = new List<Setting>();

        public static Settings Parse(string template) => JsonConvert.DeserializeObject<Settings>(template);

        public Setting Find(string key) => Find(Controls, key);

        internal static Setting Find(IEnumerable<Setting> controls, string key)
        {
            foreach (var control in controls)
            {
                if (control.Key == key)
                    return control;
                var children = (control as Group)?.Controls ?? (control as Grid)?.Columns;
                var found = children == null ? null : Find(children, key);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal IEnumerable<Setting> All(IEnumerable<Setting> controls) =>
            controls.SelectMany(c => new[] { c }.Concat(c is Group g ? All(g.Controls) : Enumerable.Empty<Setting>()));

        public override string ToString() => JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    public class Populator
    {
        private readonly IDictionary<string, string> parameters;

        public Populator(IDictionary<string, string> parameters, bool askForValues = false)
        {
            this.parameters = parameters ?? new Dictionary<string, string>();
        }

        /// <summary>Copies each parameter's value into the control of the same Key (grid columns aside).</summary>
        public void Populate(Settings settings)
        {
            foreach (var control in settings.All(settings.Controls))
            {
                var property = control.GetType().GetProperty("Value");
                if (control.Key == null || property == null || !parameters.TryGetValue(control.Key, out var value))
                    continue;
                if (property.PropertyType == typeof(bool))
                    property.SetValue(control, bool.TryParse(value, out var flag) && flag);
                else
                    property.SetValue(control, value);
            }
        }
    }

    /// <summary>Reads and writes a control with its "Type" name, the control's class.</summary>
    internal class SettingConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(Setting).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var json = JObject.Load(reader);
            var type = typeof(Setting).Assembly.GetType(typeof(Setting).Namespace + "." + (string)json["Type"])
                ?? throw new JsonSerializationException($"Unknown control type {json["Type"]}");
            var control = Activator.CreateInstance(type);
            foreach (var property in json.Properties().Where(p => p.Name != "Type"))
                type.GetProperty(property.Name)?.SetValue(control, property.Value.ToObject(type.GetProperty(property.Name).PropertyType, serializer));
            return control;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var json = new JObject { ["Type"] = value.GetType().Name };
            foreach (var property in value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(JsonIgnoreAttribute), true)).OrderBy(p => p.DeclaringType == typeof(Setting) ? 0 : 1))
            {
                var item = property.GetValue(value);
                if (item != null)
                    json[property.Name] = JToken.FromObject(item, serializer);
            }
            json.WriteTo(writer);
        }
    }
}
