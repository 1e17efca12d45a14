/*
 * Reads the recognition setting stored for one profile. The profile number goes into a
 * settings_num query on get_recognition_setting under BaseUri. The GET reply is handed to
 * GetRecognitionSettingResponse for parsing, and that object is returned to the caller.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Command.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response;
using Velrano.CommonUtilities.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command
{

    public class GetRecognitionSettingCommand : CommandBase
    {

        private const string RecognitionSettingUrl = "get_recognition_setting";
        private const string SettingNumber = "settings_num";


        public GetRecognitionSettingCommand(Uri baseUri) : base(baseUri) { }

        public async Task<GetRecognitionSettingResponse> ExecuteAsync(
            HttpClient client,
            byte profileNumber,
            CancellationToken token = default)
        {
            // For profile 1 the only parameter is settings_num = 1.
            var query = new Dictionary<string, object>
            {
                { SettingNumber, profileNumber }
            };

            var url = Path.Combine(BaseUri.AbsoluteUri, RecognitionSettingUrl);
            url += HttpQueryHelper.ParseToQueryString(query);

            var response = await client.GetAsync(url, token).ConfigureAwait(false);

            var result = new GetRecognitionSettingResponse();

            // Parsing happens here, so any failure in it propagates out of ExecuteAsync after the
            // HTTP exchange has finished.
            await result.AnalyzeResponseAsync(response, token).ConfigureAwait(false);

            return result;
        }

    }
}
