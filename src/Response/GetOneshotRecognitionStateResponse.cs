/*
 * Parses the XML progress report of a oneshot recognition into a list of per-profile states and
 * summarizes it. Once the base status check passes, AnalyzeResponseAsync fills States and ExistId.
 * IsCompleted, CompletedRate and SuccededRate are recomputed from States on every read.
 * OneshotRecognitionResult uses IsCompleted to decide whether per-profile results can be recorded.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.Response.Abstract;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    
    public class GetOneshotRecognitionStateResponse : ResponseBase
    {

        public List<RecognitionState> States { get; private set; } = new List<RecognitionState>();

        /// <summary>
        /// After a successful parse this is false only when the report holds exactly one state
        /// whose Name is null or empty. Any other list, including an empty one, gives true.
        /// </summary>
        public bool ExistId { get; private set; }

        /// <summary>
        /// A state counts as finished unless it is NotTriggered, NotStarted or Failed, so Succeeded
        /// and every other value count. An empty list returns true because 0 equals 0.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                var completeCount = 0;
                foreach (var profileState in States)
                {
                    switch (profileState.State)
                    {
                        case RecognitionStateType.NotTriggered:
                        case RecognitionStateType.NotStarted:
                        case RecognitionStateType.Failed:
                            break;
                        default:
                            completeCount++;
                            break;
                    }
                }

                return completeCount == States.Count;
            }
        }

        /// <summary>
        /// Uses the same counting as IsCompleted, divided by the number of states: 3 finished out
        /// of 4 gives 0.75. With no states the division is 0.0 / 0, which yields NaN.
        /// </summary>
        public double CompletedRate
        {
            get
            {
                var completeCount = 0;
                foreach (var profileState in States)
                {
                    switch (profileState.State)
                    {
                        case RecognitionStateType.NotTriggered:
                        case RecognitionStateType.NotStarted:
                        case RecognitionStateType.Failed:
                            break;
                        default:
                            completeCount++;
                            break;
                    }
                }

                return ((double)completeCount) / States.Count;
            }
        }

        /// <summary>
        /// Counts only Succeeded states, so 2 of 4 gives 0.5, while other finished states still
        /// raise CompletedRate. With no states the result is NaN.
        /// </summary>
        public double SuccededRate
        {
            get
            {
                var succededCount = 0;
                foreach (var state in States)
                {
                    if (state.State == RecognitionStateType.Succeeded)
                    {
                        succededCount++;
                    }
                }

                return ((double)succededCount) / States.Count;
            }
        }

        internal override async Task AnalyzeResponseAsync(HttpResponseMessage responseMessage, CancellationToken token = default)
        {
            await base.AnalyzeResponseAsync(responseMessage, token).ConfigureAwait(false);

            if (IsError)
            {
                return;
            }

            // Any deserialisation failure is wrapped in DRANETROOmegaEyeResponseException with the
            // inner exception kept.
            var stream = await responseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false);
            var serializer = new XmlSerializer(typeof(RecognitionStates));
            try
            {
                var rcgStates = (RecognitionStates)serializer.Deserialize(stream);
                States = rcgStates.States;
                // For example, two states give true even if both names are empty.
                ExistId = !(States.Count == 1 && string.IsNullOrEmpty(States[0].Name));
            }
            catch (Exception ex)
            {
                throw new DRANETROOmegaEyeResponseException($"Parsing cannot be completed. [Details = {ex.Message}]", ex);
            }
        }
    }
}
