/*
 * Checks each command one request at a time against CameraHandler: a test queues the camera's
 * reply for the exact path and query it expects, runs the command, then asserts that Urls holds
 * only that key and that the response reads the body as expected. A URL built any other way would
 * find no queued reply and get a 404.
 */
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3;
using Xunit;

namespace OmegaEye.Client.Tests
{
    /// <summary>
    /// One test for each job: the URL the command sends and what its response reads.
    /// </summary>
    public class CommandTests
    {
        /// <summary>
        /// One camera result row: four double-quoted fields ending in a newline.
        /// </summary>
        private const string Row = "\"20261213120000000\",\"2\",\"OK\",\"7\"\n";
        /// <summary>
        /// The fields Row is expected to read as, with the double quotes gone.
        /// </summary>
        private static readonly string[] RowFields = { "20261213120000000", "2", "OK", "7" };

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with empty queues and an
        /// empty Urls.
        /// </summary>
        private readonly CameraHandler camera = new CameraHandler();

        [Fact]
        public async Task GetSystemInformation_ReadsTheXml()
        {
            camera.Reply("get_system_info_orin",
                "<system_info><model_name>OE-3</model_name><serial_number>SN42</serial_number><firmware_version>3.1.0</firmware_version></system_info>");

            var response = await new GetSystemInformationCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client);

            Assert.Equal(new[] { "get_system_info_orin" }, camera.Urls);
            Assert.Equal(("OE-3", "SN42", "3.1.0"),
                (response.SystemInfo.ModelName, response.SystemInfo.SerialNumber, response.SystemInfo.FirmwareVersion));
        }

        [Fact]
        public async Task GetMeasurementState_MapsTheText()
        {
            camera.Reply("get_state_orin", "active");

            var response = await new GetMeasurementStateCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client);

            Assert.Equal(new[] { "get_state_orin" }, camera.Urls);
            // The plain text "active" maps to MeasurementStateType.Active, while RawResponse keeps
            // the text as it came.
            Assert.Equal(MeasurementStateType.Active, response.State);
            Assert.Equal("active", response.RawResponse);
        }

        [Fact]
        public async Task StartRecognition_SendsItsRequest()
        {
            camera.Reply("start_recognition", string.Empty);

            var response = await new StartRecognitionRequest(CameraHandler.BaseUri).ExecuteAsync(camera.Client);

            Assert.Equal(new[] { "start_recognition" }, camera.Urls);
            // An empty 200 reply is enough for the request not to be an error.
            Assert.False(response.IsError);
        }

        [Fact]
        public async Task StopRecognition_SendsItsRequest()
        {
            camera.Reply("stop_recognition", string.Empty);

            var response = await new StopRecognitionRequest(CameraHandler.BaseUri).ExecuteAsync(camera.Client);

            Assert.Equal(new[] { "stop_recognition" }, camera.Urls);
            Assert.False(response.IsError);
        }

        [Fact]
        public async Task GetRecognitionSetting_KeepsTheText()
        {
            camera.Reply("get_recognition_setting?settings_num=2", "exposure=20");

            var response = await new GetRecognitionSettingCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 2);

            Assert.Equal(new[] { "get_recognition_setting?settings_num=2" }, camera.Urls);
            // The setting comes back as plain text and is expected unparsed.
            Assert.Equal("exposure=20", response.Setting);
        }

        [Fact]
        public async Task OneshotRecognitionRequest_JoinsTheProfilesAndReadsTheId()
        {
            // Profiles { 1, 3 } go out as settings_list=1-3, joined by hyphens in the order given.
            camera.Reply("oneshot_recognition?settings_list=1-3", "<response_ids><response_id>7</response_id></response_ids>");

            var response = await new OneshotRecognitionRequest(CameraHandler.BaseUri).ExecuteAsync(camera.Client, new byte[] { 1, 3 });

            Assert.Equal(new[] { "oneshot_recognition?settings_list=1-3" }, camera.Urls);
            // The id stays a string, and a positive id reads as IdStatus.Normal.
            Assert.Equal("7", response.Id);
            Assert.Equal(OneshotRecognitionResponse.IdStatus.Normal, response.IdMeaning);
        }

        [Fact]
        public async Task GetOneshotRecognitionState_ByProfileAndById()
        {
            // Only the id=7 query has a reply; the byte call below gets the handler's 404 and is
            // run just to record its URL.
            camera.Reply("get_recognition_state?id=7",
                CameraHandler.States((1, "complete", "20261213120000000"), (3, "not_started", "")));
            var command = new GetOneshotRecognitionStateCommand(CameraHandler.BaseUri);

            await command.ExecuteAsync(camera.Client, (byte)3);
            var response = await command.ExecuteAsync(camera.Client, "7");

            // The byte overload asks by settings_num, the string overload by id.
            Assert.Equal(new[] { "get_recognition_state?settings_num=3", "get_recognition_state?id=7" }, camera.Urls);
            Assert.True(response.ExistId);
            // Not completed, as profile 3 is still not_started although profile 1 is complete.
            Assert.False(response.IsCompleted);
            Assert.Equal(("profile1", (byte)1, RecognitionStateType.Complete, "20261213120000000"),
                (response.States[0].Name, response.States[0].ProfileNumber, response.States[0].State, response.States[0].Timestamp));
            Assert.Equal(RecognitionStateType.NotStarted, response.States[1].State);
        }

        [Fact]
        public async Task GetMeasurementData_ReadsTheLatestRow()
        {
            // With only a profile given, the command asks for settings_2=0, the query for the
            // latest row.
            camera.Reply("get_latest_result_orin?settings_2=0", Row);

            var response = await new GetMeasurementDataCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 2);

            Assert.Equal(new[] { "get_latest_result_orin?settings_2=0" }, camera.Urls);
            Assert.Equal(RowFields, response.Data);
        }

        [Fact]
        public async Task GetMeasurementResults_ReadsEveryRow()
        {
            // The query keeps the order settings_num, start_time, row_count; two rows come back
            // and each is split.
            camera.Reply("get_results_orin?settings_num=2&start_time=20261213000000000&row_count=2", Row + Row);

            var response = await new GetMeasurementResultsCommand(CameraHandler.BaseUri)
                .ExecuteAsync(camera.Client, 2, "20261213000000000", 2);

            Assert.Equal(new[] { "get_results_orin?settings_num=2&start_time=20261213000000000&row_count=2" }, camera.Urls);
            Assert.Equal(new[] { RowFields, RowFields }, response.Data);
        }

        [Fact]
        public async Task GetMeasurementLog_ReadsTheResultFile()
        {
            // The log is fetched by path, measurement_3/Result.csv, with no query, and each row of
            // the file becomes one array.
            camera.Reply("measurement_3/Result.csv", Row);

            var response = await new GetMeasurementLogCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 3);

            Assert.Equal(new[] { "measurement_3/Result.csv" }, camera.Urls);
            Assert.Equal(new[] { RowFields }, response.MeasurementLog);
        }

        [Fact]
        public async Task GetResultImage_KeepsTheBytes()
        {
            // Without a timestamp, timestamp=0 is sent.
            camera.Reply("get_result_image?settings_num=1&timestamp=0", "JFIF");

            var response = await new GetResultImageCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, 1);

            Assert.Equal(new[] { "get_result_image?settings_num=1&timestamp=0" }, camera.Urls);
            // JpegData holds the body's bytes unchanged, here the UTF-8 bytes of "JFIF".
            Assert.Equal(Encoding.UTF8.GetBytes("JFIF"), response.JpegData);
        }

        [Fact]
        public async Task GetContents_HandsOnTheContent()
        {
            camera.Reply("measurement_1/log.txt", "line");

            // The path is requested as given, and the response hands on the HTTP content for the
            // caller to read.
            var response = await new GetContentsCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, "measurement_1/log.txt");

            Assert.Equal(new[] { "measurement_1/log.txt" }, camera.Urls);
            Assert.Equal("line", await response.Contents.ReadAsStringAsync());
        }
    }
}
