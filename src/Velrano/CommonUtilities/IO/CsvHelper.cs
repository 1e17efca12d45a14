using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.CommonUtilities.IO
{
    /// <summary>
    /// Splits CSV text into rows of fields.
    /// </summary>
    public static class CsvHelper
    {
        /// <summary>
        /// Reads the stream line by line and splits each line at the commas that are not inside
        /// double quotes; the quotes stay in the fields. An empty line gives an empty array, or is
        /// skipped when <paramref name="ignoreEmptyLines"/> is true.
        /// </summary>
        public static async Task<IList<string[]>> SplitToCsvDataAsync(Stream stream, bool ignoreEmptyLines = false, CancellationToken token = default)
        {
            var rows = new List<string[]>();
            using var reader = new StreamReader(stream);
            string line;
            while ((line = await reader.ReadLineAsync(token).ConfigureAwait(false)) != null)
            {
                if (line.Length == 0)
                {
                    if (!ignoreEmptyLines) { rows.Add(Array.Empty<string>()); }
                    continue;
                }

                rows.Add(SplitLine(line));
            }

            return rows;
        }

        private static string[] SplitLine(string line)
        {
            var fields = new List<string>();
            var inQuotes = false;
            var start = 0;
            for (var index = 0; index < line.Length; index++)
            {
                if (line[index] == '"')
                {
                    inQuotes = !inQuotes;
                }
                else if (line[index] == ',' && !inQuotes)
                {
                    fields.Add(line.Substring(start, index - start));
                    start = index + 1;
                }
            }
            fields.Add(line.Substring(start));

            return fields.ToArray();
        }
    }
}
