// The stand-in's data: the seed model (also the in-memory model), the request rules and small helpers.
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace TelrerixApi;

public class Company
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public bool ShowInList { get; set; } = true;
}

public class User
{
    public int Id { get; set; }
    public string Username { get; set; } = "";
    public string Name { get; set; } = "";
    public string Email { get; set; } = "";
    public string Company { get; set; } = "";
    public string PhoneNumber { get; set; } = "";
    public string PrimaryRole { get; set; } = "Customer";
    public bool Locked { get; set; }
    public string TelrerixVersion { get; set; } = "";
    /// <summary>Hash.Encrypt(password, pass phrase) as the client sends it.</summary>
    public string Password { get; set; } = "";
}

public class Manufacturer
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
}

/// <summary>One status change of one component ("Schematic" or "Footprint"); Status is the code.</summary>
public class HistoryEntry
{
    public string Component { get; set; } = "";
    public string Status { get; set; } = "";
    public DateTime At { get; set; }
}

/// <summary>Seed only: the release files that the stand-in builds at start.</summary>
public class Release
{
    /// <summary>Entries of the release ZIP: name and text content.</summary>
    public Dictionary<string, string> Files { get; set; } = new();
    /// <summary>The FPX columns in order: header and value of its one data line.</summary>
    public Dictionary<string, string> Fpx { get; set; } = new();
}

public class PartRequest
{
    public int Id { get; set; }
    /// <summary>Stored by the flat row keys; Status and FootprintStatus hold codes.</summary>
    public Dictionary<string, string> Fields { get; set; } = new();
    public List<HistoryEntry> History { get; set; } = new();
    public Release? Release { get; set; }
    /// <summary>Release file names of the schematic (ZIP) and footprint (FPX) components, "" when none.</summary>
    public string SymbolFile { get; set; } = "";
    public string FootprintFile { get; set; } = "";

    public string this[string key]
    {
        get => Fields.TryGetValue(key, out var v) ? v : "";
        set => Fields[key] = value;
    }
}

public class Seed
{
    public List<Company> Companies { get; set; } = new();
    public List<User> Users { get; set; } = new();
    public List<Manufacturer> Manufacturers { get; set; } = new();
    /// <summary>Library parts by the FpxData snake_case keys.</summary>
    public List<Dictionary<string, string>> Parts { get; set; } = new();
    public List<PartRequest> Requests { get; set; } = new();
    /// <summary>Files served at /cadlib/datasheets/{name} from the start: name and text content.</summary>
    public Dictionary<string, string> Datasheets { get; set; } = new();
}

public class Store
{
    public const string PassPhrase = "ENCRYPTION_PASSPHRASE_PLACEHOLDER";
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

    public static readonly string[] StatusTexts =
    [
        "Not Required", "Requested", "Hold for Info", "Checked Out", "Ready for QC", "QC - Okay", "QC-CHG-REQD",
        "Approved", "Cancelled", "Released", "QC - Reviewing", "Invoiced", "Reuse", "PT Entry"
    ];
    public const int Requested = 1, NotRequired = 0, CheckedOut = 3, QcReady = 4, Cancelled = 8, Released = 9, QcReviewing = 10;

    public static readonly string[] Priorities = ["Showstopper", "High", "Normal", "Low"];

    public static readonly string[] RowKeys =
    [
        "Id", "InternalPN", "ProjectName", "Priority", "ReqDate", "LogicRequired", "LogicName", "Status", "Librarian",
        "SubDate", "schDelDate", "FootprintRequired", "ptFN", "FootprintStatus", "FootprintLibrarian",
        "FootprintStatusDate", "fpDelDate", "ptCC", "Comments", "ptM", "ptPN", "ptLD", "ptD", "Standard", "Technology",
        "Material", "ContactName", "ContactEmail", "ReqOrigin", "Requestor", "StatusID", "Company"
    ];

    /// <summary>Stored request fields that no grid row shows (the v4 form and the bulk form send them).</summary>
    static readonly string[] ExtraKeys = ["FileLocation", "Library", "PhysicalDescription", "ReleaseNotificationDate", "ZipFileUrl"];

    static readonly string[] DateKeys = ["ReqDate", "SubDate", "schDelDate", "FootprintStatusDate", "fpDelDate", "ReleaseNotificationDate"];

    /// <summary>The camelCase keys of /api/v4/request and the stored field each stands for.</summary>
    public static readonly (string Camel, string Key)[] V4Keys =
    [
        ("id", "Id"), ("fileLocation", "FileLocation"), ("library", "Library"), ("material", "Material"),
        ("physicalDescription", "PhysicalDescription"), ("releaseNotificationDate", "ReleaseNotificationDate"),
        ("requester", "Requestor"), ("requestOrigin", "ReqOrigin"), ("subDate", "SubDate"), ("technology", "Technology"),
        ("requestDate", "ReqDate"), ("priority", "Priority"), ("partNumber", "ptPN"), ("internalPartNumber", "InternalPN"),
        ("company", "Company"), ("contactName", "ContactName"), ("contactEmail", "ContactEmail"),
        ("projectName", "ProjectName"), ("logicRequired", "LogicRequired"), ("status", "Status"),
        ("schematicName", "LogicName"), ("logicalDescription", "ptLD"), ("librarian", "Librarian"),
        ("symbolDeliveryDate", "schDelDate"), ("footprintRequired", "FootprintRequired"),
        ("footprintStatus", "FootprintStatus"), ("footprintName", "ptFN"), ("footprintLibrarian", "FootprintLibrarian"),
        ("footprintDeliveryDate", "fpDelDate"), ("footprintStatusDate", "FootprintStatusDate"), ("caseCode", "ptCC"),
        ("manufacturer", "ptM"), ("standard", "Standard"), ("datasheet", "ptD"), ("comments", "Comments")
    ];

    /// <summary>The snake_case keys of the client's FpxData: every library part carries all of them.</summary>
    public static readonly string[] PartKeys =
    [
        "part_type", "data", "footprint_name", "physical_description", "case_code", "manufacturer", "part_number",
        "logical_description", "datasheet", "footprint", "schematic_symbol", "pin_numbers", "mounting_type",
        "part_status", "footprint_date", "symbol_name", "pin_quality", "comments", "step_filename",
        "qualification_level", "voltage", "tolerance", "value"
    ];

    /// <summary>Column or property names (lower case, letters and digits only) that are not just a snake key without "_".</summary>
    static readonly Dictionary<string, string> PartAliases = new()
    {
        ["type"] = "part_type", ["packagetype"] = "part_type", ["footprintdata"] = "data", ["pinquantity"] = "pin_quality"
    };

    public List<Company> Companies { get; }
    public List<User> Users { get; }
    public List<Manufacturer> Manufacturers { get; }
    public List<Dictionary<string, string>> Parts { get; } = new();
    public List<PartRequest> Requests { get; }
    public string FilesDir { get; }
    public string DatasheetDir => Path.Combine(FilesDir, "datasheets");
    readonly Dictionary<string, (string Token, int UserId)> _sessions = new();

    public Store(Seed seed, string filesDir)
    {
        Companies = seed.Companies;
        Users = seed.Users;
        Manufacturers = seed.Manufacturers;
        Requests = seed.Requests;
        FilesDir = filesDir;
        foreach (var p in seed.Parts) AddPart(p);
        Directory.CreateDirectory(DatasheetDir);
        foreach (var (name, text) in seed.Datasheets) File.WriteAllText(Path.Combine(DatasheetDir, Path.GetFileName(name)), text);
        foreach (var r in Requests)
        {
            var errors = new List<string>();
            var fields = Normalize(r.Fields, errors, ignoreUnknown: false);
            if (errors.Count > 0) throw new InvalidDataException($"seed request {r.Id}: {string.Join("; ", errors)}");
            r.Fields = fields;
            foreach (var h in r.History) h.Status = StatusCode(h.Status)?.ToString() ?? throw new InvalidDataException($"seed request {r.Id}: status '{h.Status}'");
            if (r.History.Count == 0) AddInitialHistory(r, ParseDate(r["ReqDate"]) ?? DateTime.Now);
            if (r.Release is { } rel)
            {
                if (rel.Files.Count > 0) SaveRelease(r, "zip", BuildZip(rel.Files));
                if (rel.Fpx.Count > 0) SaveRelease(r, "fpx", Encoding.UTF8.GetBytes(BuildFpx(rel.Fpx)));
                r.Release = null;
            }
        }
    }

    public static Store Load(string seedPath, string filesDir)
    {
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), options) ?? new Seed();
        return new Store(seed, filesDir);
    }

    // ---- helpers ----

    public static string Now() => DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);

    public static string HashPassword(string text) =>
        Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(PassPhrase), Encoding.UTF8.GetBytes(text)));

    public static string Md5(byte[] data) => Convert.ToHexStringLower(MD5.HashData(data));

    public static bool Flag(string? s) =>
        s?.Trim().ToLowerInvariant() is "1" or "true" or "yes";

    static string YesNo(string s) => Flag(s) ? "YES" : "NO";

    public static bool Same(string? a, string? b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>A status code from its code ("3") or its text ("Checked Out"); null when neither.</summary>
    public static int? StatusCode(string? s)
    {
        if (int.TryParse(s, out var code)) return code >= 0 && code < StatusTexts.Length ? code : null;
        var i = Array.FindIndex(StatusTexts, t => Same(t, s));
        return i >= 0 ? i : null;
    }

    public static string StatusText(string code) => int.TryParse(code, out var c) && c >= 0 && c < StatusTexts.Length ? StatusTexts[c] : "";

    static DateTime? ParseDate(string s) =>
        DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d) ? d : null;

    /// <summary>The string form of a JSON value: numbers as written, booleans as "True"/"False", null as "".</summary>
    public static string Str(JsonElement v) => v.ValueKind switch
    {
        JsonValueKind.String => v.GetString() ?? "",
        JsonValueKind.True => "True",
        JsonValueKind.False => "False",
        JsonValueKind.Null or JsonValueKind.Undefined => "",
        _ => v.GetRawText()
    };

    /// <summary>A flat JSON object as a case-insensitive dictionary of strings.</summary>
    public static Dictionary<string, string> Flat(JsonElement obj)
    {
        var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (obj.ValueKind == JsonValueKind.Object)
            foreach (var p in obj.EnumerateObject()) d[p.Name] = Str(p.Value);
        return d;
    }

    // ---- sessions and users ----

    public (string Id, string Token) OpenSession(User u)
    {
        var id = RandomNumberGenerator.GetHexString(32, lowercase: true);
        var token = RandomNumberGenerator.GetHexString(64, lowercase: true);
        _sessions[id] = (token, u.Id);
        return (id, token);
    }

    public User? SessionUser(string? id, string? token) =>
        id != null && _sessions.TryGetValue(id, out var s) && s.Token == token ? Users.FirstOrDefault(u => u.Id == s.UserId) : null;

    public void CloseSessions(int userId)
    {
        foreach (var key in _sessions.Where(s => s.Value.UserId == userId).Select(s => s.Key).ToList()) _sessions.Remove(key);
    }

    public User? FindUser(string name) => Users.FirstOrDefault(u => Same(u.Username, name));

    public Dictionary<string, string> UserJson(User u, bool withCompanyId = false)
    {
        var d = new Dictionary<string, string>
        {
            ["Id"] = u.Id.ToString(), ["Username"] = u.Username, ["Name"] = u.Name, ["Email"] = u.Email,
            ["Company"] = u.Company, ["PhoneNumber"] = u.PhoneNumber, ["Locked"] = u.Locked ? "1" : "0",
            ["PrimaryRole"] = u.PrimaryRole, ["TelrerixVersion"] = u.TelrerixVersion
        };
        if (withCompanyId) d["CompanyId"] = (Companies.FirstOrDefault(c => Same(c.Name, u.Company))?.Id ?? 0).ToString();
        return d;
    }

    public static int NextId<T>(IEnumerable<T> items, Func<T, int> id) => items.Select(id).DefaultIfEmpty(0).Max() + 1;

    // ---- library parts ----

    /// <summary>The FpxData key for an FPX/CSV column name or a Part property name, or null.</summary>
    public static string? PartKey(string name)
    {
        var n = new string(name.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
        return PartAliases.TryGetValue(n, out var alias) ? alias : PartKeys.FirstOrDefault(k => k.Replace("_", "") == n);
    }

    /// <summary>Adds a part with every FpxData key (missing ones ""), replacing one with the same part number.</summary>
    public void AddPart(IDictionary<string, string> values)
    {
        var part = PartKeys.ToDictionary(k => k, k => "");
        foreach (var (name, value) in values)
            if (PartKey(name) is { } key) part[key] = value.Trim();
        Parts.RemoveAll(p => Same(p["part_number"], part["part_number"]));
        Parts.Add(part);
    }

    public Dictionary<string, string>? FindPart(string partNumber) => Parts.FirstOrDefault(p => Same(p["part_number"], partNumber));

    // ---- part requests ----

    public PartRequest? FindRequest(int id) => Requests.FirstOrDefault(r => r.Id == id);

    static string? CanonKey(string key) =>
        RowKeys.Concat(ExtraKeys).FirstOrDefault(k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Checks and normalises received request fields by row key: statuses to codes, Required flags to
    /// YES/NO, priorities to their names, dates to yyyy-MM-dd HH:mm:ss. Id and StatusID are not set
    /// this way. Unknown keys are errors unless ignoreUnknown (the create forms send extra fields).
    /// </summary>
    public static Dictionary<string, string> Normalize(IDictionary<string, string> input, List<string> errors, bool ignoreUnknown)
    {
        var result = new Dictionary<string, string>();
        foreach (var (rawKey, rawValue) in input)
        {
            var key = CanonKey(rawKey);
            var value = rawValue.Trim();
            if (key is null)
            {
                if (!ignoreUnknown) errors.Add($"Unknown field '{rawKey}'.");
                continue;
            }
            if (key is "Id" or "StatusID") continue;
            if (key is "Status" or "FootprintStatus")
            {
                if (StatusCode(value) is { } code) result[key] = code.ToString();
                else errors.Add($"{key} '{value}' is not a status code.");
            }
            else if (key is "LogicRequired" or "FootprintRequired") result[key] = YesNo(value);
            else if (key == "Priority")
            {
                var name = Priorities.FirstOrDefault(p => Same(p, value));
                if (name != null) result[key] = name;
                else errors.Add($"Priority '{value}' is not one of {string.Join(", ", Priorities)}.");
            }
            else if (DateKeys.Contains(key) && value != "")
            {
                if (ParseDate(value) is { } d) result[key] = d.ToString(DateFormat, CultureInfo.InvariantCulture);
                else errors.Add($"{key} '{value}' is not a date.");
            }
            else result[key] = value;
        }
        return result;
    }

    /// <summary>
    /// Sets normalised fields; a status change is stamped and recorded in the history. A date without a
    /// time of day (as the edit forms send them) keeps the stored time when the day is the same.
    /// </summary>
    public static void Apply(PartRequest r, Dictionary<string, string> fields)
    {
        // Statuses last, so their stamps win over status dates sent back as they were loaded.
        foreach (var (key, value) in fields.OrderBy(f => f.Key is "Status" or "FootprintStatus"))
        {
            if (key == "Status") SetStatus(r, "Schematic", int.Parse(value), null);
            else if (key == "FootprintStatus") SetStatus(r, "Footprint", int.Parse(value), null);
            else if (DateKeys.Contains(key) && value.EndsWith(" 00:00:00") && r[key].StartsWith(value[..10])) continue;
            else r[key] = value;
        }
    }

    /// <summary>Sets a component's status (and librarian when given), stamping its status date and history.</summary>
    public static void SetStatus(PartRequest r, string component, int code, string? librarian)
    {
        var fp = component == "Footprint";
        if (!string.IsNullOrWhiteSpace(librarian)) r[fp ? "FootprintLibrarian" : "Librarian"] = librarian.Trim();
        if (r[fp ? "FootprintStatus" : "Status"] == code.ToString()) return;
        var now = DateTime.Now;
        r[fp ? "FootprintStatus" : "Status"] = code.ToString();
        r[fp ? "FootprintStatusDate" : "SubDate"] = now.ToString(DateFormat, CultureInfo.InvariantCulture);
        r.History.Add(new HistoryEntry { Component = component, Status = code.ToString(), At = now });
    }

    static void AddInitialHistory(PartRequest r, DateTime at)
    {
        r.History.Add(new HistoryEntry { Component = "Schematic", Status = r["Status"], At = at });
        r.History.Add(new HistoryEntry { Component = "Footprint", Status = r["FootprintStatus"], At = at });
    }

    /// <summary>
    /// Creates a request from received fields. Missing fields default to "", ReqDate to now, Priority
    /// to Normal, Company and Requestor to the session user's; a missing status is Requested when the
    /// component is required, else Not Required.
    /// </summary>
    public PartRequest? CreateRequest(IDictionary<string, string> input, User me, List<string> errors)
    {
        var fields = Normalize(input, errors, ignoreUnknown: true);
        if (errors.Count > 0) return null;
        var now = Now();
        var r = new PartRequest { Id = NextId(Requests, x => x.Id) };
        foreach (var key in RowKeys.Concat(ExtraKeys).Where(k => k is not ("Id" or "StatusID"))) r[key] = "";
        foreach (var (key, value) in fields) r[key] = value;
        r["LogicRequired"] = YesNo(r["LogicRequired"]);
        r["FootprintRequired"] = YesNo(r["FootprintRequired"]);
        if (!fields.ContainsKey("Status")) r["Status"] = (r["LogicRequired"] == "YES" ? Requested : NotRequired).ToString();
        if (!fields.ContainsKey("FootprintStatus")) r["FootprintStatus"] = (r["FootprintRequired"] == "YES" ? Requested : NotRequired).ToString();
        if (r["ReqDate"] == "") r["ReqDate"] = now;
        if (r["Priority"] == "") r["Priority"] = "Normal";
        if (r["Company"] == "") r["Company"] = me.Company;
        if (r["Requestor"] == "") r["Requestor"] = me.Username;
        if (r["ContactName"] == "") r["ContactName"] = me.Name;
        if (r["ContactEmail"] == "") r["ContactEmail"] = me.Email;
        r["SubDate"] = r["FootprintStatusDate"] = now;
        AddInitialHistory(r, DateTime.Now);
        Requests.Add(r);
        return r;
    }

    /// <summary>Open: a required component that is neither Released nor Cancelled.</summary>
    public static bool IsOpen(PartRequest r) =>
        (r["LogicRequired"] == "YES" && r["Status"] is not ("8" or "9")) ||
        (r["FootprintRequired"] == "YES" && r["FootprintStatus"] is not ("8" or "9"));

    public Dictionary<string, string> Row(PartRequest r, bool timekeeping)
    {
        var row = new Dictionary<string, string>();
        foreach (var key in RowKeys)
            row[key] = key switch
            {
                "Id" => r.Id.ToString(),
                "Status" or "FootprintStatus" => StatusText(r[key]),
                "StatusID" => r["Status"],
                _ => r[key]
            };
        if (timekeeping)
        {
            row["schTime"] = Hours(r, "Schematic", s => s == CheckedOut);
            row["fpTime"] = Hours(r, "Footprint", s => s == CheckedOut);
            row["qcTime"] = Hours(r, null, s => s is QcReady or QcReviewing);
            row["threeDTime"] = "0"; // the history tracks no 3D model work
        }
        return row;
    }

    /// <summary>
    /// Hours a component (null: both) spent in the matching statuses: each history entry lasts until
    /// the component's next entry, the last one until now.
    /// </summary>
    static string Hours(PartRequest r, string? component, Func<int, bool> counts)
    {
        double total = 0;
        foreach (var group in r.History.Where(h => component == null || h.Component == component).GroupBy(h => h.Component))
        {
            var list = group.OrderBy(h => h.At).ToList();
            for (var i = 0; i < list.Count; i++)
                if (counts(int.Parse(list[i].Status)))
                    total += ((i + 1 < list.Count ? list[i + 1].At : DateTime.Now) - list[i].At).TotalHours;
        }
        return total.ToString("0.#", CultureInfo.InvariantCulture);
    }

    public Dictionary<string, string> V4Json(PartRequest r) =>
        V4Keys.ToDictionary(k => k.Camel, k => k.Key == "Id" ? r.Id.ToString() : r[k.Key]);

    public object StatusDetails(PartRequest r) => new
    {
        status = "ok",
        datasheet = r["ptD"],
        components = new object[]
        {
            new { type = "Schematic", required = r["LogicRequired"] == "YES", state = int.Parse(r["Status"]), librarian = r["Librarian"], file = r.SymbolFile },
            new { type = "Footprint", required = r["FootprintRequired"] == "YES", state = int.Parse(r["FootprintStatus"]), librarian = r["FootprintLibrarian"], file = r.FootprintFile }
        }
    };

    // ---- files ----

    public string ReleasePath(PartRequest r, string ext) => Path.Combine(FilesDir, "releases", $"Release_{r.Id}.{ext}");

    /// <summary>Stores a release ZIP ("zip", the schematic's file) or FPX ("fpx", the footprint's file).</summary>
    public void SaveRelease(PartRequest r, string ext, byte[] data)
    {
        var path = ReleasePath(r, ext);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, data);
        if (ext == "zip") r.SymbolFile = Path.GetFileName(path);
        else r.FootprintFile = Path.GetFileName(path);
    }

    static byte[] BuildZip(Dictionary<string, string> files)
    {
        using var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, leaveOpen: true))
            foreach (var (name, text) in files)
            {
                using var w = new StreamWriter(zip.CreateEntry(name).Open());
                w.Write(text);
            }
        return ms.ToArray();
    }

    /// <summary>The FPX format FpxController reads: a header line, the tab-separated column names, one data line.</summary>
    static string BuildFpx(Dictionary<string, string> columns) =>
        "FPX V2021 Component Libfile\n" + string.Join("\t", columns.Keys) + "\n" + string.Join("\t", columns.Values) + "\n";
}
