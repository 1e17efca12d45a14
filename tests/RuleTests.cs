/*
 * Checks rules shared across commands: how the query string is built and escaped, how CSV bodies
 * split, which bad arguments and replies throw, how a non-2xx status is reported, what negative
 * oneshot ids mean and how the state rates are counted.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common;
using Xunit;

namespace OmegaEye.Client.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the query, CSV splitting, errors and the oneshot figures.
    /// </summary>
    public class RuleTests
    {
        private readonly CameraHandler camera = new CameraHandler();

        [Fact]
        public async Task Query_EmptySendsNoMark_ValuesEscaped_RetryOnlyAboveZero()
        {
            var state = new GetOneshotRecognitionStateCommand(CameraHandler.BaseUri);
            // None of these three requests has a queued reply, so each gets a 404; only the URLs
            // they record are checked.
            await state.ExecuteAsync(camera.Client);
            await state.ExecuteAsync(camera.Client, "a b&c");
            await new OneshotRecognitionRequest(CameraHandler.BaseUri).ExecuteAsync(camera.Client, new byte[] { 2 }, 3);

            // No argument gives no "?", "a b&c" is escaped to a%20b%26c as Uri.EscapeDataString
            // does, and a retry count of 3 is added after settings_list.
            Assert.Equal(new[]
            {
                "get_recognition_state",
                "get_recognition_state?id=a%20b%26c",
                "oneshot_recognition?settings_list=2&retry_count=3",
            }, camera.Urls);
        }

        [Fact]
        public async Task Csv_QuotedCommaStaysInItsField_EmptyLinesKeptOrSkipped()
        {
            // The first field holds a comma inside its quotes, and the second line is empty.
            const string body = "\"a,b\",\"1\"\n\n\"c\",\"2\"\n";
            camera.Reply("measurement_1/Result.csv", body).Reply("get_latest_result_orin?settings_1=0", "\n\"a,b\",\"1\"\n\n");

            var log = await new GetMeasurementLogCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 1);
            var latest = await new GetMeasurementDataCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 1);

            // The log keeps the empty line as an empty array and does not split at the quoted
            // comma.
            Assert.Equal(new[] { new[] { "a,b", "1" }, Array.Empty<string>(), new[] { "c", "2" } }, log.MeasurementLog);
            // Latest data skips empty lines: "", the row and "" leave one row.
            Assert.Equal(new[] { "a,b", "1" }, latest.Data);
        }

        [Fact]
        public async Task LatestData_MoreThanOneRowIsRefused()
        {
            // A timestamp of "5" goes out as settings_1=5; the reply holds two rows.
            camera.Reply("get_latest_result_orin?settings_1=5", "\"5\",\"1\"\n\"6\",\"1\"\n");

            // xUnit's ThrowsAsync wants this exact type, so a plain Exception is expected, not a
            // subtype.
            await Assert.ThrowsAsync<Exception>(() =>
                new GetMeasurementDataCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 1, "5"));
        }

        [Fact]
        public async Task Results_RowCountBelowOneIsRefusedBeforeAnyRequest()
        {
            // A row count of 0 is refused with the parameter named "count", and Urls stays empty,
            // so the check comes before any request.
            var error = await Assert.ThrowsAsync<DRANETROOmegaEyeArgumentException>(() =>
                new GetMeasurementResultsCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 1, 0));

            Assert.Equal("count", error.ParamName);
            Assert.Empty(camera.Urls);
        }

        [Fact]
        public async Task Non2xxReply_SetsIsErrorAndStatus_BodyNotRead()
        {
            camera.Reply("get_recognition_setting?settings_num=9", "no such profile", HttpStatusCode.NotFound)
                  .Reply("get_system_info_orin", "not xml", HttpStatusCode.InternalServerError);

            var setting = await new GetRecognitionSettingCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 9);
            var info = await new GetSystemInformationCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client);

            // Bodies are not read on a non-2xx status: Setting and ModelName stay empty although
            // "not xml" could not be parsed.
            Assert.Equal((true, HttpStatusCode.NotFound, ""), (setting.IsError, setting.StatusCode, setting.Setting));
            Assert.Equal((true, HttpStatusCode.InternalServerError, ""), (info.IsError, info.StatusCode, info.SystemInfo.ModelName));
        }

        [Fact]
        public async Task XmlThatDoesNotParse_ThrowsResponseException()
        {
            // "<other/>" has the wrong root and "<recognition_states>" is never closed; both make
            // the command throw the response exception.
            camera.Reply("get_system_info_orin", "<other/>").Reply("get_recognition_state", "<recognition_states>");

            await Assert.ThrowsAsync<DRANETROOmegaEyeResponseException>(() =>
                new GetSystemInformationCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client));
            await Assert.ThrowsAsync<DRANETROOmegaEyeResponseException>(() =>
                new GetOneshotRecognitionStateCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client));
        }

        /// <summary>
        /// -1 reads as RepetitionRequest and -2 as Unactivated.
        /// </summary>
        [Theory]
        [InlineData("-1", OneshotRecognitionResponse.IdStatus.RepetitionRequest)]
        [InlineData("-2", OneshotRecognitionResponse.IdStatus.Unactivated)]
        public async Task OneshotRequest_NegativeIdsHaveTheirMeaning(string id, OneshotRecognitionResponse.IdStatus meaning)
        {
            camera.Reply("oneshot_recognition?settings_list=1", $"<response_ids><response_id>{id}</response_id></response_ids>");

            var response = await new OneshotRecognitionRequest(CameraHandler.BaseUri).ExecuteAsync(camera.Client, new byte[] { 1 });

            Assert.Equal(meaning, response.IdMeaning);
        }

        [Fact]
        public async Task State_SingleNamelessStateMeansNoSuchId()
        {
            camera.Reply("get_recognition_state?id=99", "<recognition_states><recognition_state/></recognition_states>");

            var response = await new GetOneshotRecognitionStateCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, "99");

            // One empty recognition_state still gives one entry in States, but ExistId is false.
            Assert.Single(response.States);
            Assert.False(response.ExistId);
        }

        [Fact]
        public async Task State_CompletionAndSuccessFigures()
        {
            // Two replies on one key: the first call gets the six-state mix, the second the two
            // finished states.
            camera.Reply("get_recognition_state", CameraHandler.States(
                (1, "unknown", ""), (2, "not_triggered", ""), (3, "not_started", ""),
                (4, "failed", ""), (5, "succeeded", "1"), (6, "complete", "2")))
                  .Reply("get_recognition_state", CameraHandler.States((1, "succeeded", "1"), (2, "complete", "2")));
            var command = new GetOneshotRecognitionStateCommand(CameraHandler.BaseUri);

            var mixed = await command.ExecuteAsync(camera.Client);
            var finished = await command.ExecuteAsync(camera.Client);

            // In the mix CompletedRate is 3/6 and SuccededRate 1/6; the second reply's 1.0 and 0.5
            // show that succeeded and complete both count as completed but only one of them as a
            // success.
            Assert.Equal((false, 0.5, 1.0 / 6), (mixed.IsCompleted, mixed.CompletedRate, mixed.SuccededRate));
            Assert.Equal((true, 1.0, 0.5), (finished.IsCompleted, finished.CompletedRate, finished.SuccededRate));
        }
    }
}
