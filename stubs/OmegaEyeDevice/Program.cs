// Stands in for the OmegaEye camera, which is a device: it plays the camera's HTTP GET protocol
// with its state in memory (the measurement state, the oneshot runs and each profile's result
// rows), so that the library's example and tries have something to talk to.
// Start: dotnet run --project stubs/OmegaEyeDevice -- --urls http://127.0.0.1:5080
using System.Globalization;
using System.Text;

var app = WebApplication.CreateBuilder(args).Build();
var camera = new Camera();

app.MapGet("/get_system_info_orin", () => Results.Content(
    "<system_info><model_name>OmegaEye stand-in</model_name><serial_number>STANDIN-0001</serial_number>" +
    "<firmware_version>3.0.0</firmware_version></system_info>", "application/xml"));
app.MapGet("/get_state_orin", () => Results.Text(camera.Active ? "active" : "stopped"));
app.MapGet("/start_recognition", () => { camera.Active = true; return Results.Ok(); });
app.MapGet("/stop_recognition", () => { camera.Active = false; return Results.Ok(); });
app.MapGet("/get_recognition_setting", (int settings_num) =>
    Camera.Knows(settings_num) ? Results.Text($"name={Camera.Name(settings_num)},exposure_us={1000 * settings_num},gain=1.0") : Results.NotFound());
app.MapGet("/oneshot_recognition", (string? settings_list) => camera.Request(settings_list));
app.MapGet("/get_recognition_state", (string? id, int? settings_num) => camera.States(id, settings_num));
app.MapGet("/get_latest_result_orin", (HttpRequest request) =>
{
    var key = request.Query.Keys.FirstOrDefault(k => k.StartsWith("settings_", StringComparison.Ordinal));
    var profile = int.TryParse(key?["settings_".Length..], out var number) ? number : 0;
    if (!Camera.Knows(profile)) { return Results.NotFound(); }
    return Results.Text(camera.Find(profile, request.Query[key!].ToString())?.Text ?? string.Empty, "text/csv");
});
app.MapGet("/get_results_orin", (int settings_num, string start_time, int row_count) =>
    Camera.Knows(settings_num)
        ? Results.Text(string.Concat(camera.Rows(settings_num).Where(row => string.CompareOrdinal(row.Timestamp, start_time) >= 0)
            .Take(row_count).Select(row => row.Text)), "text/csv")
        : Results.NotFound());
app.MapGet("/measurement_{profile:int}/Result.csv", (int profile) =>
    Camera.Knows(profile) ? Results.Text(string.Concat(camera.Rows(profile).Select(row => row.Text)), "text/csv") : Results.NotFound());
app.MapGet("/get_result_image", (int settings_num, string timestamp) =>
    Camera.Knows(settings_num) && camera.Find(settings_num, timestamp) != null ? Results.Bytes(Camera.BlankJpeg, "image/jpeg") : Results.NotFound());

app.Run();

/// <summary>One result row of a profile: its timestamp and its CSV line.</summary>
record Row(string Timestamp, string Text);

/// <summary>A oneshot run: its id, its profiles, when it completes and, once it has, its timestamp.</summary>
class Run(int id, int[] profiles, DateTime due)
{
    public int Id { get; } = id;
    public int[] Profiles { get; } = profiles;
    public DateTime Due { get; } = due;
    public string? Timestamp { get; set; }
}

/// <summary>The camera's state; every member locks it, as requests come in on several threads.</summary>
class Camera
{
    /// <summary>How long a oneshot run takes before its profiles are complete.</summary>
    private static readonly TimeSpan RunTime = TimeSpan.FromMilliseconds(500);

    /// <summary>
    /// An 8x8 mid-grey baseline JPEG: one component whose only block has a zero DC difference and
    /// no AC coefficients, coded with one-code Huffman tables.
    /// </summary>
    public static readonly byte[] BlankJpeg =
    [
        0xFF, 0xD8,                                                            // start of image
        0xFF, 0xDB, 0x00, 0x43, 0x00, .. Enumerable.Repeat((byte)1, 64),       // quantization table 0
        0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x08, 0x00, 0x08, 0x01, 0x01, 0x11, 0x00, // frame: 8x8, one component
        0xFF, 0xC4, 0x00, 0x14, 0x00, 0x01, .. new byte[15], 0x00,             // DC table 0: one code, category 0
        0xFF, 0xC4, 0x00, 0x14, 0x10, 0x01, .. new byte[15], 0x00,             // AC table 0: one code, end of block
        0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00,            // scan header
        0x3F,                                                                  // DC code, EOB code, padding ones
        0xFF, 0xD9,                                                            // end of image
    ];

    private readonly List<Run> runs = new();
    private readonly Dictionary<int, List<Row>> rows = Enumerable.Range(1, 4).ToDictionary(profile => profile, _ => new List<Row>());
    private bool active;

    public static bool Knows(int profile) => profile is >= 1 and <= 4;

    public static string Name(int profile) => $"profile{profile}";

    public bool Active
    {
        get { lock (this) { return active; } }
        set { lock (this) { active = value; } }
    }

    /// <summary>Starts a run on the hyphen-joined profiles: its new id, or -1 while the last run goes on.</summary>
    public IResult Request(string? profileList)
    {
        var profiles = (profileList ?? string.Empty).Split('-').Select(text => int.TryParse(text, out var profile) ? profile : 0).ToArray();
        if (profiles.Length == 0 || !profiles.All(Knows)) { return Results.BadRequest(); }
        lock (this)
        {
            CompleteDueRuns();
            var id = -1;
            if (runs.Count == 0 || runs[^1].Timestamp != null)
            {
                id = runs.Count + 1;
                runs.Add(new Run(id, profiles.Distinct().ToArray(), DateTime.Now + RunTime));
            }
            return Results.Content($"<response_ids><response_id>{id}</response_id></response_ids>", "application/xml");
        }
    }

    /// <summary>The states of a run, chosen by id, by the latest run with a profile, or the latest run.</summary>
    public IResult States(string? id, int? profile)
    {
        lock (this)
        {
            CompleteDueRuns();
            Run? run = id != null ? runs.FirstOrDefault(r => r.Id.ToString(CultureInfo.InvariantCulture) == id)
                : profile != null ? runs.LastOrDefault(r => r.Profiles.Contains(profile.Value))
                : runs.LastOrDefault();
            var xml = new StringBuilder("<recognition_states>");
            if (run == null)
            {
                xml.Append("<recognition_state/>");
            }
            foreach (var number in run?.Profiles.Where(p => profile == null || p == profile) ?? [])
            {
                xml.Append($"<recognition_state><name>{Name(number)}</name><settings_num>{number}</settings_num>")
                   .Append($"<state>{(run!.Timestamp == null ? "not_started" : "complete")}</state><timestamp>{run.Timestamp}</timestamp></recognition_state>");
            }
            return Results.Content(xml.Append("</recognition_states>").ToString(), "application/xml");
        }
    }

    /// <summary>A profile's rows, oldest first.</summary>
    public IReadOnlyList<Row> Rows(int profile)
    {
        lock (this)
        {
            CompleteDueRuns();
            return rows[profile].ToArray();
        }
    }

    /// <summary>A profile's latest row for timestamp "0", else its row with that timestamp.</summary>
    public Row? Find(int profile, string timestamp) =>
        timestamp == "0" ? Rows(profile).LastOrDefault() : Rows(profile).FirstOrDefault(row => row.Timestamp == timestamp);

    /// <summary>Completes each run whose time has come, adding one result row to each of its profiles.</summary>
    private void CompleteDueRuns()
    {
        foreach (var run in runs.Where(r => r.Timestamp == null && r.Due <= DateTime.Now))
        {
            run.Timestamp = run.Due.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            foreach (var profile in run.Profiles)
            {
                rows[profile].Add(new Row(run.Timestamp, $"\"{run.Timestamp}\",\"{profile}\",\"OK\",\"{run.Id}\"\n"));
            }
        }
    }
}
