/*
 * Downloads the stored result log of one profile as a CSV file. The file path is built from the
 * profile number and joined onto BaseUri. It is fetched with a GET and parsed into rows by
 * GetMeasurementLogResponse.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{

    public class GetMeasurementLogCommand : CommandBase
    {
        private const string MeasurementDataDirectoryFormat = "measurement_{0}/";
        private const string MeasurementDataFileName = "Result.csv";

        public GetMeasurementLogCommand(Uri url) : base(url) { }

        public async Task<GetMeasurementLogResponse> ExecuteAsync(
            HttpClient client,
            byte profileNumber,
            CancellationToken token = default)
        {
            // For profile 3 this gives "measurement_3/Result.csv"; the format already ends in '/',
            // so Path.Combine adds no further separator.
            var relativePath = Path.Combine(string.Format(MeasurementDataDirectoryFormat, profileNumber), MeasurementDataFileName);
            var accessUrl = Path.Combine(BaseUri.AbsoluteUri, relativePath);

            var response = await client.GetAsync(accessUrl, token);
            var result = new GetMeasurementLogResponse();
            await result.AnalyzeResponseAsync(response, token).ConfigureAwait(false);

            return result;
        }
    }
}
