// Stand-in for BestCSVMap (outside CSV-to-object code that no file holds): what GDSManager calls
// of it. A table's header names the public fields of its row class; each later line becomes one row.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using LumenWorks.Framework.IO.Csv;
using UnityEngine;

public class BestCSVMap
{
    private Type rowType;
    private Dictionary<string, FieldInfo> columns;

    /// <summary>
    /// The row class that the next loads fill: a column fills the public field of its header's name.
    /// </summary>
    public void defineColumns(Type type)
    {
        rowType = type;
        columns = new Dictionary<string, FieldInfo>();
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            columns[field.Name] = field;
    }

    /// <summary>
    /// Reads the table held by a Resources TextAsset at path.
    /// </summary>
    public List<T> loadCsvFromFile<T>(string path)
    {
        var asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
        if (asset == null)
            throw new FileNotFoundException("No CSV table in Resources at " + path);
        return loadCsvFromString<T>(asset.text);
    }

    /// <summary>
    /// Columns without a field of that name are skipped, and fields without a column keep their
    /// defaults; an empty cell leaves its field at its default.
    /// </summary>
    public List<T> loadCsvFromString<T>(string text)
    {
        if (rowType == null || !typeof(T).IsAssignableFrom(rowType))
            defineColumns(typeof(T));

        var rows = new List<T>();
        using (var reader = new CsvReader(new StringReader(text), false))
        {
            if (!reader.ReadNextRecord())
                return rows;
            var fields = new FieldInfo[reader.FieldCount];
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field;
                columns.TryGetValue(reader[i].Trim(), out field);
                fields[i] = field;
            }

            while (reader.ReadNextRecord())
            {
                object row = Activator.CreateInstance(rowType);
                for (int i = 0; i < fields.Length; i++)
                {
                    if (fields[i] == null)
                        continue;
                    string cell = reader[i];
                    if (string.IsNullOrEmpty(cell) && fields[i].FieldType != typeof(string))
                        continue;
                    fields[i].SetValue(row, Convert(cell, fields[i].FieldType));
                }
                rows.Add((T)row);
            }
        }
        return rows;
    }

    private static object Convert(string cell, Type type)
    {
        if (type == typeof(string))
            return cell;
        if (type.IsEnum)
            return Enum.Parse(type, cell.Trim(), true);
        return System.Convert.ChangeType(cell.Trim(), type, CultureInfo.InvariantCulture);
    }
}
