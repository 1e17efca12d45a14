/*
 * Collects a oneshot recognition's outcome across three steps that must be recorded in order: the
 * recognition request, the state poll, then the measurement data per profile. CompleteSteps is a
 * flag set that each setter checks and extends, and IsError blocks later steps once a failure is
 * recorded. ProfileResults is keyed by profile number; the state step creates the entries and the
 * data step may only fill existing ones.
 */
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common;
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Common.V3;
using System;
using System.Collections.Generic;
using System.Net;

namespace Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Response
{
    
    public class OneshotRecognitionResult
    {
        public IDictionary<byte, OneshotRecognitionProfileResult> ProfileResults { get; } = new Dictionary<byte, OneshotRecognitionProfileResult>();

        public string OneshotRecognitionId { get; private set; } = string.Empty;

        /// <summary>
        /// Combined with &amp; and |=, so each finished step adds its own flag.
        /// </summary>
        public OneshotRecognitionCommandSteps CompleteSteps { get; private set; }

        public HttpStatusCode StatusCode { get; private set; }

        public bool IsError { get; private set; }

        internal void SetOneshotRecognitionResponse(OneshotRecognitionResponse response)
        {
            // Starting a new request discards earlier profile results, and the assignment below
            // resets CompleteSteps to the request step alone.
            ProfileResults.Clear();
            StatusCode = response.StatusCode;
            IsError = response.IsError;
            OneshotRecognitionId = response.Id;

            CompleteSteps = OneshotRecognitionCommandSteps.OneshotRecognitionRequest;
        }

        internal void SetOneshotRecognitionStateResponse(GetOneshotRecognitionStateResponse response)
        {
            if ((CompleteSteps & OneshotRecognitionCommandSteps.OneshotRecognitionRequest) != OneshotRecognitionCommandSteps.OneshotRecognitionRequest)
            {
                throw new InvalidOperationException("The order is different.");
            }
            if (IsError)
            {
                throw new InvalidOperationException("It is not possible to set a value in an error state response.");
            }

            StatusCode = response.StatusCode;
            IsError = response.IsError;

            // An error reply still marks the state step as done, but the IsError check in
            // SetMeasurementData then rejects the next step.
            if (IsError)
            {
                CompleteSteps |= OneshotRecognitionCommandSteps.GetOneshotRecognitionState;
            }

            // An incomplete reply adds no flag, so the caller can keep passing newer state replies
            // until one completes. Entries are overwritten by profile number, and the last state
            // for a profile wins.
            if (response.IsCompleted)
            {
                CompleteSteps |= OneshotRecognitionCommandSteps.GetOneshotRecognitionState;
                for (int i = 0; i < response.States.Count; i++)
                {
                    ProfileResults[response.States[i].ProfileNumber] = new OneshotRecognitionProfileResult()
                    {
                        State = response.States[i].State,
                        Timestamp = response.States[i].Timestamp,
                    };
                }
            }
        }

        internal void SetMeasurementData(IDictionary<byte, GetMeasurementDataResponse> measurementDataResponsees)
        {
            if ((CompleteSteps & OneshotRecognitionCommandSteps.GetOneshotRecognitionState) != OneshotRecognitionCommandSteps.GetOneshotRecognitionState)
            {
                throw new InvalidOperationException("The order is different.");
            }
            if (IsError)
            {
                throw new InvalidOperationException("It is not possible to set a value in an error state response.");
            }

            // The flag is set before the loop, so it stays set even if a profile check below
            // throws.
            CompleteSteps |= OneshotRecognitionCommandSteps.GetMeasurementData;
            foreach (var response in measurementDataResponsees)
            {
                if (!ProfileResults.ContainsKey(response.Key))
                {
                    throw new DRANETROOmegaEyeResponseException($"Measured data for an unrequested profile number has been acquired. [Profile number = {response.Key}]");
                }

                ProfileResults[response.Key].HttpStatusCode = response.Value.StatusCode;
                ProfileResults[response.Key].IsError = response.Value.IsError;

                // A failing profile marks the whole result as failed and takes over its status
                // code, and the loop carries on with the remaining profiles. With two failures,
                // the code of the last one enumerated is kept.
                if (response.Value.IsError)
                {
                    IsError = true;
                    StatusCode = response.Value.StatusCode;
                    continue;
                }

                ProfileResults[response.Key].MeasurementData = response.Value.Data;
            }
        }
    }
}
