// Stand-in for LumenWorks.Framework.IO.Csv (not served under that name): the CSV reading that
// GDSManager calls, parsing RFC 4180 text itself (quoted fields, doubled quotes, line breaks inside
// quotes, CRLF or LF).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private readonly TextReader reader;
        private readonly bool hasHeaders;
        private bool started;
        private string[] record;

        /// <summary>
        /// With hasHeaders the first record names the columns and is not returned as a record.
        /// </summary>
        public CsvReader(TextReader reader, bool hasHeaders)
        {
            this.reader = reader;
            this.hasHeaders = hasHeaders;
        }

        /// <summary>
        /// The number of columns: that of the header, or of the first record without one.
        /// </summary>
        public int FieldCount
        {
            get
            {
                Start();
                return fieldCount;
            }
        }

        private int fieldCount;

        /// <summary>
        /// A field of the current record.
        /// </summary>
        public string this[int field]
        {
            get
            {
                if (record == null)
                    throw new InvalidOperationException("No current record.");
                return record[field];
            }
        }

        /// <summary>
        /// Moves to the next record; false at the end of the text. Empty lines are skipped.
        /// </summary>
        public bool ReadNextRecord()
        {
            Start();
            if (pending != null)
            {
                record = pending;
                pending = null;
                return true;
            }
            record = Parse();
            return record != null;
        }

        private string[] pending;

        private void Start()
        {
            if (started)
                return;
            started = true;
            string[] first = Parse();
            fieldCount = first == null ? 0 : first.Length;
            if (!hasHeaders)
                pending = first;
        }

        private string[] Parse()
        {
            while (true)
            {
                int c = reader.Read();
                if (c == -1)
                    return null;
                if (c == '\r' || c == '\n')
                    continue;
                return ParseRecord(c);
            }
        }

        private string[] ParseRecord(int c)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            bool wasQuoted = false;
            while (true)
            {
                if (quoted)
                {
                    if (c == -1)
                        throw new FormatException("CSV text ends inside a quoted field.");
                    if (c == '"')
                    {
                        if (reader.Peek() == '"')
                        {
                            reader.Read();
                            field.Append('"');
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append((char)c);
                    }
                }
                else if (c == '"' && field.Length == 0 && !wasQuoted)
                {
                    quoted = true;
                    wasQuoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                    wasQuoted = false;
                }
                else if (c == '\r' || c == '\n' || c == -1)
                {
                    if (c == '\r' && reader.Peek() == '\n')
                        reader.Read();
                    fields.Add(field.ToString());
                    return fields.ToArray();
                }
                else
                {
                    field.Append((char)c);
                }
                c = reader.Read();
            }
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
