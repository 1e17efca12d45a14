/*
 * Strips double quotes from the ends of every field in a CSV row and returns the result as a new
 * array.
 */
namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    internal static class MeasurementResponseHelper
    {
        public static string[] TrimDoubleQuatation(string[] row)
        {
            var trimmedRow = new string[row.Length];
            for (var count = 0; count < row.Length; count++)
            {
                // Repeated quotes at either end are all removed; quotes inside a field stay.
                trimmedRow[count] = row[count].Trim('"');
            }

            return trimmedRow;
        }

    }
}
