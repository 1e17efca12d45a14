/*
 * Runs OneshotRecognitionCommand end to end against CameraHandler: the request reply gives run id
 * 7, state polls by that id answer first with profile 2 not started and then with both complete,
 * and each profile's latest data is read afterwards. The tests check which steps completed, which
 * URLs went out and how an error at the first or last step shows in the result.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3;
using Xunit;

namespace OmegaEye.Client.Tests
{
    /// <summary>
    /// The whole oneshot run: request, polling until every profile is finished, latest data.
    /// </summary>
    public class OneshotRecognitionCommandTests
    {
        private const string Request = "oneshot_recognition?settings_list=1-2";
        private const string Poll = "get_recognition_state?id=7";
        /// <summary>
        /// The step flags expected when the whole run goes through.
        /// </summary>
        private const OneshotRecognitionCommandSteps AllSteps = OneshotRecognitionCommandSteps.OneshotRecognitionRequest
            | OneshotRecognitionCommandSteps.GetOneshotRecognitionState | OneshotRecognitionCommandSteps.GetMeasurementData;

        private readonly CameraHandler camera = new CameraHandler();

        /// <summary>
        /// The second poll reply repeats, so every poll after the first sees both profiles
        /// complete; profile 2's data reply is left to each test.
        /// </summary>
        public OneshotRecognitionCommandTests()
        {
            camera.Reply(Poll, CameraHandler.States((1, "complete", "101"), (2, "not_started", "")))
                  .Reply(Poll, CameraHandler.States((1, "complete", "101"), (2, "complete", "102")))
                  .Reply("get_latest_result_orin?settings_1=0", "\"101\",\"1\",\"OK\",\"7\"\n");
        }

        /// <summary>
        /// The request reply is queued here so each test picks its status.
        /// </summary>
        private Task<OneshotRecognitionResult> RunAsync(HttpStatusCode requestStatus = HttpStatusCode.OK)
        {
            camera.Reply(Request, "<response_ids><response_id>7</response_id></response_ids>", requestStatus);
            return new OneshotRecognitionCommand(CameraHandler.BaseUri).ExecuteAsync(camera.Client, new byte[] { 1, 2 });
        }

        [Fact]
        public async Task Run_PollsWithTheRunIdUntilDone_ThenReadsEachProfilesData()
        {
            camera.Reply("get_latest_result_orin?settings_2=0", "\"102\",\"2\",\"OK\",\"7\"\n");

            var result = await RunAsync();

            Assert.False(result.IsError);
            Assert.Equal("7", result.OneshotRecognitionId);
            Assert.Equal(AllSteps, result.CompleteSteps);
            // Exactly two polls, both by the id from the request reply: the second is the first to
            // show every profile complete.
            Assert.Equal(new[] { Poll, Poll }, camera.Urls.Where(url => url.StartsWith("get_recognition_state")));
            foreach (var (profile, timestamp) in new[] { ((byte)1, "101"), ((byte)2, "102") })
            {
                // State and timestamp come from the last poll, the fields from that profile's
                // latest row.
                var profileResult = result.ProfileResults[profile];
                Assert.Equal((RecognitionStateType.Complete, timestamp), (profileResult.State, profileResult.Timestamp));
                Assert.Equal(new[] { timestamp, profile.ToString(), "OK", "7" }, profileResult.MeasurementData);
            }
        }

        [Fact]
        public async Task Run_FailedRequestReturnsAtOnce()
        {
            var result = await RunAsync(HttpStatusCode.BadRequest);

            Assert.Equal((true, HttpStatusCode.BadRequest, OneshotRecognitionCommandSteps.OneshotRecognitionRequest),
                (result.IsError, result.StatusCode, result.CompleteSteps));
            // After a failed request nothing else is asked, and only the request step counts as
            // complete.
            Assert.Equal(new[] { Request }, camera.Urls);
        }

        [Fact]
        public async Task Run_DataErrorOnOneProfileMakesTheResultAnError()
        {
            camera.Reply("get_latest_result_orin?settings_2=0", string.Empty, HttpStatusCode.InternalServerError);

            var result = await RunAsync();

            // A 500 on profile 2's data makes the whole result an error with that status, while
            // profile 1's data is still read.
            Assert.Equal((true, HttpStatusCode.InternalServerError), (result.IsError, result.StatusCode));
            Assert.Equal((true, HttpStatusCode.InternalServerError), (result.ProfileResults[2].IsError, result.ProfileResults[2].HttpStatusCode));
            Assert.Equal(new[] { "101", "1", "OK", "7" }, result.ProfileResults[1].MeasurementData);
        }
    }
}
