// Example: reads the camera's system information and measurement state, then runs a oneshot
// recognition on the profiles given and prints each profile's state, timestamp and data row.
// dotnet run --project example -- http://127.0.0.1:5080/ 1 2
using Velrano.Communication.ZENTAREL.DRANETRO.OmegaEye.Client.V3.Command;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <base URI> <profile number>...");
    return 2;
}

var camera = new Uri(args[0]);
var profiles = args.Skip(1).Select(byte.Parse).ToArray();
using var client = new HttpClient();

var info = await new GetSystemInformationCommand(camera).ExecuteAsync(client);
Console.WriteLine($"camera: {info.SystemInfo.ModelName}, serial {info.SystemInfo.SerialNumber}, firmware {info.SystemInfo.FirmwareVersion}");
var state = await new GetMeasurementStateCommand(camera).ExecuteAsync(client);
Console.WriteLine($"measurement state: {state.State}");

var result = await new OneshotRecognitionCommand(camera).ExecuteAsync(client, profiles);
Console.WriteLine($"oneshot run {result.OneshotRecognitionId}");
foreach (var (profile, profileResult) in result.ProfileResults)
{
    Console.WriteLine($"profile {profile}: {profileResult.State} at {profileResult.Timestamp}, data {string.Join(",", profileResult.MeasurementData)}");
}
if (result.IsError)
{
    Console.WriteLine($"error: {(int)result.StatusCode} {result.StatusCode}");
    return 1;
}
return 0;
