/*
 * Splits a window of JSON rows into groups keyed by the values of the grouping fields.
 * GroupByWithDictionary converts each field to the CLR type of its attribute and collects the
 * group values in a Columns, which stays sorted by name and produces an escaped, underscore-joined
 * key. It then adds the row's DataPoints to that group's Rows, from which Pivot later extracts one
 * column for aggregation.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using XMIoT.Framework.Settings.Enums;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.Windowing
{
    public static class TableExtensions
    {
        /// <summary>
        /// Every field in a row needs a matching attribute, otherwise First throws. Grouping on
        /// both fields, {"site":"A","device":7} sorts to device, site and gets the key "7_A".
        /// </summary>
        public static Dictionary<string, Tuple<Columns, Rows>> GroupByWithDictionary(this JArray queryTable, List<string> columns, List<Attribute> attributes)
        {
            Dictionary<string, Tuple<Columns, Rows>> groupedRows = new Dictionary<string, Tuple<Columns, Rows>>();

            foreach (JObject row in queryTable)
            {
                Columns groupColumns = new Columns();
                foreach (var column in row)
                {
                    if (columns.Contains(column.Key))
                    {
                        // A null in a group, absent or a JSON null token, stands in as the text "null".
                        if(column.Value == null || column.Value.Type == JTokenType.Null)
                        {
                            groupColumns.Add(column.Key, "null");
                        }
                        else
                        {
                            Type type = attributes.First(a => a.Name == column.Key).Type.GetActualType();
                            groupColumns.Add(column.Key, column.Value.ToObject(type));
                        }
                    }
                }
                // Reading the key here caches it inside Columns, so all group values must be added
                // before this point.
                if (!groupedRows.ContainsKey(groupColumns.CombinedColumnValue))
                {
                    groupedRows.Add(groupColumns.CombinedColumnValue, new Tuple<Columns, Rows>( groupColumns, new Rows()));
                }

                List<DataPoint> rowValues = new List<DataPoint>();
                foreach (var value in row)
                {
                    // Only a missing value becomes the text "null" here; a JSON null token goes
                    // through ToObject like any other value.
                    if(value.Value == null)
                    {
                        rowValues.Add(new DataPoint(value.Key, "null"));
                    }
                    else
                    {
                        Type type = attributes.First(a => a.Name == value.Key).Type.GetActualType();
                        rowValues.Add(new DataPoint(value.Key, value.Value.ToObject(type)));
                    }
                }
                // Every field of the row is stored, not just the grouped ones, so Pivot can reach
                // any function parameter.
                groupedRows[groupColumns.CombinedColumnValue].Item2.Add(rowValues);

            }
            return groupedRows;
        }

        /// <summary>
        /// Reads values[0], so at least one value is needed; ["a","b"] with '_' gives "a_b".
        /// </summary>
        public static string CombineValues(this List<string> values, char splitter)
        {
            var returnValue = "";
            returnValue += values[0];
            for (var i = 1; i < values.Count; i++)
            {
                returnValue += splitter;
                returnValue += values[i];
            }
            return returnValue;
        }

        /// <summary>
        /// Maps to nullable CLR types so that ToObject can give null for JSON null values instead
        /// of failing.
        /// </summary>
        public static Type GetActualType(this Types type)
        {
            switch (type)
            {
                case Types.Long:
                    return typeof(long?);
                case Types.Boolean:
                    return typeof(bool?);
                case Types.DateTime:
                    return typeof(DateTime?);
                case Types.Double:
                    return typeof(double?);
                case Types.Int:
                    return typeof(int?);
                case Types.String:
                    return typeof(string);
                default:
                    throw new Exception("Unexpected conversion type " + type.ToString());
            }
        }
    }
    /// <summary>
    /// Name and Value come from a tuple that is fixed at construction; Type is a separate settable
    /// property.
    /// </summary>
    public class DataPoint
    {
        private Tuple<string, object> tuple;
        public string Name { get { return tuple.Item1; } }
        public object Value { get { return tuple.Item2; } }
        public Type Type { get; set; }

        public DataPoint(string name, object value)
        {
            tuple = new Tuple<string, object>(name, value);
        }
    }

    /// <summary>
    /// Stores each added row under a counter that starts at 1, so Count always equals the number of
    /// rows added.
    /// </summary>
    public class Rows
    {
        private Dictionary<int, List<DataPoint>> rows;
        public int Count { get; private set; }
        public Rows()
        {
            rows = new Dictionary<int, List<DataPoint>>();
            Count = 0;
        }

        public void Add(List<DataPoint> data)
        {
            Count++;
            rows.Add(Count, data);
        }

        /// <summary>
        /// Rows without the column throw in First, and the empty catch skips them, so the result
        /// can be shorter than Count.
        /// </summary>
        public List<object> Pivot(string columnName)
        {
            List<object> listTemp = new List<object>();
            foreach (KeyValuePair<int, List<DataPoint>> row in rows)
            {
                try
                {
                    listTemp.Add(row.Value.First(r => r.Name == columnName).Value);
                }
                catch { }
            }
            return listTemp;
        }
    }

    public class Columns
    {
        private string combinedColumnValue;
        private List<DataPoint> columns;

        /// <summary>
        /// Computed on the first read and then cached. Backslashes are doubled and underscores
        /// escaped before joining with '_', so "a_b","c" gives "a\_b_c" while "a","b_c" gives
        /// "a_b\_c", keeping those two keys distinct.
        /// </summary>
        public string CombinedColumnValue
        {
            get
            {
                if (combinedColumnValue == "")
                {
                    List<string> columnsTemp = new List<string>();
                    for (int i = 0; i < columns.Count; i++)
                    {
                        columnsTemp.Add(columns[i].Value.ToString().Replace("\\", "\\\\").Replace("_", "\\_"));
                    }
                    combinedColumnValue = columnsTemp.CombineValues('_');
                }
                return combinedColumnValue;
            }
        }

        public Columns()
        {
            combinedColumnValue = "";
            columns = new List<DataPoint>();
        }

        public void Add(string name, object value)
        {
            columns.Add(new DataPoint(name, value));
            // Re-sorting after each add makes the key independent of the order of fields in the
            // incoming JSON.
            columns = columns.OrderBy(d => d.Name).ToList();
        }

        public List<string> GetNames()
        {
            List<string> listTemp = new List<string>();
            for(int i = 0; i < columns.Count; i++)
            {
                listTemp.Add(columns[i].Name);
            }
            return listTemp;
        }
        public List<DataPoint> Get()
        {
            return columns;
        }
    }
}
