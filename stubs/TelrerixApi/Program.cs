// TelrerixApi: a stand-in for the TELRERIX REST API, which cannot be had here. It keeps its data in
// memory, seeded from seed.json beside it (uploaded files go to a folder under the temp directory),
// and serves only the routes the client calls (see shared/api.md), computing every answer from what
// it stores and what it receives. It listens on http://localhost:80 unless ASPNETCORE_URLS or
// --urls says otherwise.
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.StaticFiles;
using TelrerixApi;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://localhost:80");
builder.WebHost.ConfigureKestrel(o => o.Limits.MaxRequestBodySize = 512L * 1024 * 1024); // release ZIPs can be large
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
});
var app = builder.Build();

var filesDir = Path.Combine(Path.GetTempPath(), $"telrerix-stub-{Environment.ProcessId}");
Directory.CreateDirectory(filesDir);
app.Lifetime.ApplicationStopped.Register(() => { try { Directory.Delete(filesDir, recursive: true); } catch (IOException) { } });
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"TELRERIX API stand-in listening on {string.Join(", ", app.Urls)}"));
var db = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"), filesDir);
string[] roles = ["Admin", "Cysavex", "CadParts", "Librarian", "Customer"];

// One request at a time, so handlers need no locks; then "base//ping" becomes "base/ping".
var gate = new SemaphoreSlim(1);
app.Use(async (ctx, next) =>
{
    await gate.WaitAsync();
    try { await next(); } finally { gate.Release(); }
});
app.Use((ctx, next) =>
{
    if (ctx.Request.Path.Value is { } p && p.Contains("//")) ctx.Request.Path = Regex.Replace(p, "/{2,}", "/");
    return next();
});
app.UseRouting();

// Routes mapped on `api` need a valid AUTHSessionId + AUTHSessionToken pair; those on `app` are public.
var api = app.MapGroup("").AddEndpointFilter(async (ic, next) =>
{
    var h = ic.HttpContext.Request.Headers;
    var user = db.SessionUser(h["AUTHSessionId"], h["AUTHSessionToken"]);
    if (user is null) return Results.Text("A valid session is required.", statusCode: 401);
    ic.HttpContext.Items["user"] = user;
    return await next(ic);
});

// ---------- service ----------

app.MapGet("/ping", () => Results.Json(new { result = "ok", message = "pong" }));
app.MapGet("/api/version", () => Results.Json(new { major = 2, minor = 0, patch = 0, raw = "2.0.0" }));

// ---------- users ----------

app.MapPut("/v3/user/auth", async (HttpContext ctx) =>
{
    var body = Flat(await ReadJson(ctx.Request));
    var user = db.FindUser(Get(body, "username"));
    if (user is null || user.Password != Get(body, "password")) return Results.Text("Wrong user name or password.", statusCode: 401);
    if (user.Locked) return Results.Text("The account is locked.", statusCode: 403);
    var (id, token) = db.OpenSession(user);
    ctx.Response.Headers["AUTHSessionId"] = id;
    ctx.Response.Headers["AUTHSessionToken"] = token;
    return Results.Json(db.UserJson(user, withCompanyId: true));
});

app.MapPut("/v2/user/forgotPassword", async (HttpRequest req) =>
{
    var body = Flat(await ReadJson(req));
    var user = db.FindUser(Get(body, "username"));
    if (user is null || !Store.Same(user.Email, Get(body, "email")))
        return Results.Json(new[] { new { status = "404", message = "No account has that user name and email address." } });
    var temporary = System.Security.Cryptography.RandomNumberGenerator.GetString("abcdefghjkmnpqrstuvwxyz23456789", 10);
    user.Password = Store.HashPassword(temporary);
    Console.WriteLine($"""
        ---- mail (not sent: TELRERIX API stand-in) ----
        To: {user.Name} <{user.Email}>
        Subject: Your TELRERIX password was reset
        User name: {user.Username}
        Temporary password: {temporary}
        ------------------------------------------------
        """);
    return Results.Json(new[] { new { status = "200", message = $"A temporary password has been sent to {user.Email}." } });
});

app.MapGet("/v3/user/{username}/available", (string username) =>
    Results.Json(new { available = db.FindUser(username) is null ? "yes" : "no" }));

app.MapPost("/v1/user/add", async (HttpRequest req) =>
{
    var body = Flat(await ReadJson(req));
    var (name, password) = (Get(body, "Username"), Get(body, "Password"));
    if (name == "" || password == "") return Results.Text("Username and Password are required.", statusCode: 400);
    if (db.FindUser(name) is not null) return Results.Text($"The user name '{name}' is taken.", statusCode: 409);
    var user = new User
    {
        Id = Store.NextId(db.Users, u => u.Id), Username = name, Password = password, Name = Get(body, "Name"),
        Email = Get(body, "Email"), Company = Get(body, "Company"), PhoneNumber = Get(body, "PhoneNumber"),
        TelrerixVersion = Get(body, "TelrerixVersion"), PrimaryRole = "Customer", Locked = true
    };
    db.Users.Add(user);
    return Results.Text(user.Id.ToString());
});

api.MapGet("/v1/user/get/name/{name}", (string name) =>
    Results.Json(db.Users.Where(u => name == "0" || Store.Same(u.Username, name)).OrderBy(u => u.Id).Select(u => db.UserJson(u))));

api.MapPut("/v1/user/update/key/{id:int}", async (HttpRequest req, int id) =>
{
    var user = db.Users.FirstOrDefault(u => u.Id == id);
    if (user is null) return Results.Text($"User {id} not found.", statusCode: 404);
    var body = Flat(await ReadJson(req));
    string? role = null;
    if (body.TryGetValue("PrimaryRole", out var r) && (role = roles.FirstOrDefault(x => Store.Same(x, r))) is null)
        return Results.Text($"PrimaryRole must be one of {string.Join(", ", roles)}.", statusCode: 400);
    if (body.TryGetValue("Email", out var v)) user.Email = v;
    if (body.TryGetValue("Name", out v)) user.Name = v;
    if (body.TryGetValue("Company", out v)) user.Company = v;
    if (body.TryGetValue("PhoneNumber", out v)) user.PhoneNumber = v;
    if (body.TryGetValue("Locked", out v)) user.Locked = Store.Flag(v);
    if (role is not null) user.PrimaryRole = role;
    return Results.Ok();
});

api.MapPut("/v1/user/update/pwd/key/{id:int}", async (HttpRequest req, int id) =>
{
    var user = db.Users.FirstOrDefault(u => u.Id == id);
    if (user is null) return Results.Text($"User {id} not found.", statusCode: 404);
    var body = Flat(await ReadJson(req));
    var (name, password) = (Get(body, "Name"), Get(body, "Password"));
    if (name == "" || password == "") return Results.Text("Name and Password are required.", statusCode: 400);
    if (db.FindUser(name) is { } other && other != user) return Results.Text($"The user name '{name}' is taken.", statusCode: 409);
    (user.Username, user.Password) = (name, password);
    return Results.Ok();
});

api.MapDelete("/v2/remove/user/{id:int}", (int id) =>
{
    if (db.Users.RemoveAll(u => u.Id == id) == 0) return Results.NotFound();
    db.CloseSessions(id);
    return Results.Ok();
});

// ---------- companies ----------

IEnumerable<Dictionary<string, string>> CompanyRows(bool activeOnly) =>
    db.Companies.Where(c => !activeOnly || c.ShowInList).OrderBy(c => c.Id).Select(c => new Dictionary<string, string>
        { ["rowID"] = c.Id.ToString(), ["companyName"] = c.Name, ["showInList"] = c.ShowInList ? "1" : "0" });

app.MapGet("/api/v4/company/active", () => Results.Json(CompanyRows(true)));
api.MapGet("/api/v4/company", () => Results.Json(CompanyRows(false)));

api.MapPost("/v3/company", async (HttpRequest req) =>
{
    var body = Flat(await ReadJson(req));
    var name = Get(body, "companyName");
    if (name == "") return Results.Text("companyName is required.", statusCode: 400);
    if (db.Companies.Any(c => Store.Same(c.Name, name))) return Results.Text($"The company '{name}' exists.", statusCode: 409);
    var company = new Company { Id = Store.NextId(db.Companies, c => c.Id), Name = name, ShowInList = Store.Flag(Get(body, "showInList")) };
    db.Companies.Add(company);
    return Results.Text(company.Id.ToString());
});

api.MapPut("/v1/company/update/key/{id:int}", async (HttpRequest req, int id) =>
{
    var company = db.Companies.FirstOrDefault(c => c.Id == id);
    if (company is null) return Results.Text($"Company {id} not found.", statusCode: 404);
    var body = Flat(await ReadJson(req));
    if (body.TryGetValue("companyName", out var name))
    {
        name = name.Trim();
        if (name == "") return Results.Text("companyName must not be empty.", statusCode: 400);
        if (db.Companies.Any(c => c != company && Store.Same(c.Name, name))) return Results.Text($"The company '{name}' exists.", statusCode: 409);
        // Users and requests name their company, so a new name follows into them.
        foreach (var u in db.Users.Where(u => Store.Same(u.Company, company.Name))) u.Company = name;
        foreach (var r in db.Requests.Where(r => Store.Same(r["Company"], company.Name))) r["Company"] = name;
        company.Name = name;
    }
    if (body.TryGetValue("showInList", out var show)) company.ShowInList = Store.Flag(show);
    return Results.Ok();
});

api.MapDelete("/v3/company/{id:int}", (int id) => db.Companies.RemoveAll(c => c.Id == id) > 0 ? Results.Ok() : Results.NotFound());

// ---------- manufacturers (names are URL-encoded in the path, '+' for a space) ----------

api.MapGet("/v2/mfg", () => Results.Json(db.Manufacturers.OrderBy(m => m.Id).Select(m => new { id = m.Id, company = m.Name })));

api.MapPost("/v2/mfg/{name}", (HttpContext ctx) =>
{
    var name = LastSegment(ctx);
    if (name == "") return Results.Text("A name is required.", statusCode: 400);
    if (db.Manufacturers.Any(m => Store.Same(m.Name, name))) return Results.Text($"The manufacturer '{name}' exists.", statusCode: 409);
    var mfg = new Manufacturer { Id = Store.NextId(db.Manufacturers, m => m.Id), Name = name };
    db.Manufacturers.Add(mfg);
    return Results.Text(mfg.Id.ToString());
});

api.MapPut("/v2/mfg/{id:int}/{name}", (HttpContext ctx, int id) =>
{
    var mfg = db.Manufacturers.FirstOrDefault(m => m.Id == id);
    if (mfg is null) return Results.Json(new { result = "error", message = $"Manufacturer {id} not found." }, statusCode: 404);
    var name = LastSegment(ctx);
    if (name == "") return Results.Json(new { result = "error", message = "A name is required." }, statusCode: 400);
    if (db.Manufacturers.Any(m => m != mfg && Store.Same(m.Name, name)))
        return Results.Json(new { result = "error", message = $"The manufacturer '{name}' exists." }, statusCode: 409);
    mfg.Name = name;
    return Results.Json(new { result = "success" });
});

api.MapDelete("/v2/mfg/{id:int}", (int id) => db.Manufacturers.RemoveAll(m => m.Id == id) > 0 ? Results.Ok() : Results.NotFound());

// ---------- part requests ----------

IResult RequestRows(string active, string priority, string company, bool timekeeping)
{
    if (active is not ("0" or "1")) return Results.Text("active must be 0 or 1.", statusCode: 400);
    var rows = db.Requests
        .Where(r => active == "0" || Store.IsOpen(r))
        .Where(r => Store.Same(priority, "All") || Store.Same(r["Priority"], priority))
        .Where(r => Store.Same(company, "All") || Store.Same(r["Company"], company))
        .OrderBy(r => r.Id)
        .Select(r => db.Row(r, timekeeping));
    return Results.Json(rows);
}

api.MapGet("/v2/requests/status/{active}/priority/{priority}/company/{company}",
    (string active, string priority, string company) => RequestRows(active, priority, company, false));
api.MapGet("/v2/requests/timekeeping/status/{active}/priority/{priority}/company/{company}",
    (string active, string priority, string company) => RequestRows(active, priority, company, true));

api.MapPost("/v2/request/part/add", async (HttpContext ctx) =>
{
    if (await ReadJson(ctx.Request) is not { ValueKind: JsonValueKind.Object } body) return Results.Text("A JSON object is required.", statusCode: 400);
    var errors = new List<string>();
    var r = db.CreateRequest(Flat(body), Me(ctx), errors);
    return r is null ? Results.Text(string.Join(" ", errors), statusCode: 400) : Results.Text(r.Id.ToString());
});

api.MapPost("/v2/request/part/bulk/add", async (HttpContext ctx) =>
{
    IResult Error(string text) => Results.Json(new { error = new { text } });
    if (await ReadJson(ctx.Request) is not { ValueKind: JsonValueKind.Array } body) return Error("A JSON array of requests is required.");
    var rows = body.EnumerateArray().Select(e => Store.Flat(e)).ToList();
    var problems = new List<string>();
    for (var i = 0; i < rows.Count; i++)
    {
        if (Get(rows[i], "ptPN") == "" || Get(rows[i], "ptM") == "") problems.Add($"Row {i + 1} lacks ptPN or ptM.");
        var errors = new List<string>();
        Store.Normalize(rows[i], errors, ignoreUnknown: true);
        problems.AddRange(errors.Select(e => $"Row {i + 1}: {e}"));
    }
    if (problems.Count > 0) return Error(string.Join(" ", problems));
    foreach (var row in rows) db.CreateRequest(row, Me(ctx), new List<string>());
    return Results.Json(new { inserted = rows.Count.ToString() });
});

api.MapPut("/v2/requests/update", async (HttpRequest req) =>
{
    var body = Flat(await ReadJson(req));
    if (!int.TryParse(Get(body, "Id"), out var id)) return Results.Text("Id is required.", statusCode: 400);
    if (db.FindRequest(id) is not { } r) return Results.Text($"Request {id} not found.", statusCode: 404);
    var errors = new List<string>();
    var fields = Store.Normalize(body, errors, ignoreUnknown: false);
    if (errors.Count > 0) return Results.Text(string.Join(" ", errors), statusCode: 400);
    Store.Apply(r, fields);
    return Results.Ok();
});

api.MapGet("/v3/request/partnumber/{id:int}", (int id) =>
    db.FindRequest(id) is { } r ? Results.Json(r["ptPN"]) : Results.Text($"Request {id} not found.", statusCode: 404));

api.MapGet("/api/v4/request/{id:int}", (int id) =>
    db.FindRequest(id) is { } r ? Results.Json(db.V4Json(r)) : Results.Json(new { status = "404", message = $"Request {id} not found." }, statusCode: 404));

api.MapPut("/api/v4/request", async (HttpRequest req) =>
{
    IResult Answer(string status, string message, List<string> errors) => Results.Json(new { Status = status, Message = message, Errors = errors });
    var body = Flat(await ReadJson(req));
    if (!int.TryParse(Get(body, "id"), out var id) || db.FindRequest(id) is not { } r)
        return Answer("404", $"Request '{Get(body, "id")}' not found.", ["Unknown request id."]);
    var errors = new List<string>();
    var input = new Dictionary<string, string>();
    foreach (var (camel, value) in body)
    {
        var map = Store.V4Keys.FirstOrDefault(k => k.Camel == camel);
        if (map.Key is null) errors.Add($"Unknown field '{camel}'.");
        else if (map.Key != "Id") input[map.Key] = value;
    }
    var fields = Store.Normalize(input, errors, ignoreUnknown: false);
    foreach (var (camel, key) in Store.V4Keys.Where(k => k.Camel is "partNumber" or "manufacturer" or "contactName" or "contactEmail" or "company"))
        if ((fields.TryGetValue(key, out var v) ? v : r[key]) == "") errors.Add($"{camel} is required.");
    if (errors.Count > 0) return Answer("400", $"Request {id} was not updated.", errors);
    Store.Apply(r, fields);
    return Answer("200", $"Request {id} updated.", []);
});

api.MapGet("/v3/request/part/status/details/{id:int}", (int id) =>
    db.FindRequest(id) is { } r ? Results.Json(db.StatusDetails(r)) : Results.Json(new { status = "error" }, statusCode: 404));

// A librarian's check out / check in / release of one component (ComponentUpdateModel JSON).
async Task<IResult> UpdateComponent(HttpContext ctx, int id, string component)
{
    if (db.FindRequest(id) is not { } r) return Results.Text($"Request {id} not found.", statusCode: 404);
    var body = Flat(await ReadJson(ctx.Request));
    if (Store.StatusCode(Get(body, "Status")) is not { } code) return Results.Text($"Status '{Get(body, "Status")}' is not a status code.", statusCode: 400);
    Store.SetStatus(r, component, code, Get(body, "Librarian"));
    return Results.Json(new { status = "ok" });
}
api.MapPut("/v3/request/schematic/{id:int}", (HttpContext ctx, int id) => UpdateComponent(ctx, id, "Schematic"));
api.MapPut("/v3/request/checkout/footprint/{id:int}", (HttpContext ctx, int id) => UpdateComponent(ctx, id, "Footprint"));

// The status code alone, as text.
async Task<IResult> UpdateStatus(HttpRequest req, int id, string component)
{
    if (db.FindRequest(id) is not { } r) return Results.Text($"Request {id} not found.", statusCode: 404);
    var text = (await ReadText(req)).Trim();
    if (Store.StatusCode(text) is not { } code) return Results.Text($"'{text}' is not a status code.", statusCode: 400);
    Store.SetStatus(r, component, code, null);
    return Results.Ok();
}
api.MapPut("/v1/request/part/update/status/{id:int}", (HttpRequest req, int id) => UpdateStatus(req, id, "Schematic"));
api.MapPut("/v1/request/part/update/fpstatus/{id:int}", (HttpRequest req, int id) => UpdateStatus(req, id, "Footprint"));

// ---------- release files: "zip" is the schematic component's file, "fpx" the footprint's ----------

foreach (var (ext, upload, download, status, details) in new[]
{
    ("zip", "releaseFileUpload", "releaseFile", "releaseFileStatus", "release"),
    ("fpx", "releaseFileUploadFpx", "releaseFileFpx", "releaseFileFpxStatus", "fpx")
})
{
    api.MapPost($"/v2/requests/part/{upload}/{{id:int}}", async (HttpRequest req, int id) =>
    {
        if (db.FindRequest(id) is not { } r) return Results.Text($"Request {id} not found.", statusCode: 404);
        var (data, error) = await ReadUpload(req, md5Required: true);
        if (error is not null) return error;
        db.SaveRelease(r, ext, data);
        return Results.Json(new { status = "ok" });
    });
    // Public: the request edit form opens these links in a browser, which sends no session.
    app.MapGet($"/v2/requests/part/{download}/{{id:int}}", (int id) =>
        db.FindRequest(id) is { } r && File.Exists(db.ReleasePath(r, ext))
            ? Results.File(File.ReadAllBytes(db.ReleasePath(r, ext)), ext == "zip" ? "application/zip" : "text/plain", $"Release_{id}.{ext}")
            : Results.NotFound());
    api.MapGet($"/v2/requests/part/{status}/{{id:int}}", (int id) =>
        Results.Text(db.FindRequest(id) is { } r && File.Exists(db.ReleasePath(r, ext)) ? "1" : "0"));
    api.MapGet($"/api/v4/request/{details}/details/{{id:int}}", (int id) =>
        db.FindRequest(id) is { } r && File.Exists(db.ReleasePath(r, ext))
            ? Results.Json(new { status = "200", url = $"/v2/requests/part/{download}/{id}" })
            : Results.Json(new { status = "404", url = "" }));
}

api.MapGet("/api/v4/request/release/archive", () =>
{
    var data = db.Requests.Where(r => File.Exists(db.ReleasePath(r, "zip"))).OrderBy(r => r.Id).Select(r => new Dictionary<string, object>
    {
        ["Id"] = r.Id, ["PartNumber"] = r["ptPN"], ["Manufactureer"] = r["ptM"], ["FootprintRequired"] = r["FootprintRequired"],
        ["FootprintName"] = r["ptFN"], ["SymbolRequired"] = r["LogicRequired"], ["SymbolName"] = r["LogicName"]
    }).ToList();
    return Results.Json(new { results = "ok", count = data.Count, data });
});

api.MapGet("/api/v4/request/release/zip/filenames/{id:int}", (int id) =>
{
    if (db.FindRequest(id) is not { } r || !File.Exists(db.ReleasePath(r, "zip")))
        return Results.Json(new { results = "error", message = $"Request {id} has no release ZIP." }, statusCode: 404);
    using var zip = System.IO.Compression.ZipFile.OpenRead(db.ReleasePath(r, "zip"));
    return Results.Json(new { results = "ok", files = zip.Entries.Select(e => e.FullName).ToList() });
});

// ---------- datasheets: TELRERIX's own and the parts-library site's; downloads are public ----------

foreach (var (uploadRoute, downloadRoute, dir, md5Required) in new[]
{
    ("/datasheets/upload/{name}", "/cadlib/datasheets/{name}", db.DatasheetDir, true),
    ("/parts/PHP/Datasheets/upload/{name}", "/cadlibrarian/Datasheets/{name}", Path.Combine(filesDir, "parts-library-datasheets"), false)
})
{
    Directory.CreateDirectory(dir);
    api.MapPost(uploadRoute, async (HttpRequest req, string name) =>
    {
        var file = Path.GetFileName(name);
        if (file is "" or "." or "..") return Results.Text("A file name is required.", statusCode: 400);
        var (data, error) = await ReadUpload(req, md5Required);
        if (error is not null) return error;
        await File.WriteAllBytesAsync(Path.Combine(dir, file), data);
        return Results.Json(new { status = "ok" });
    });
    app.MapGet(downloadRoute, (string name) =>
    {
        var path = Path.Combine(dir, Path.GetFileName(name));
        if (!File.Exists(path)) return Results.NotFound();
        if (!new FileExtensionContentTypeProvider().TryGetContentType(path, out var type)) type = "application/octet-stream";
        return Results.File(File.ReadAllBytes(path), type);
    });
}

// ---------- parts library ----------

api.MapPost("/v3/lib/search/{offset:int}/{count:int}/{exact:int}", async (HttpRequest req, int offset, int count, int exact) =>
{
    var number = Get(Flat(await ReadJson(req)), "part-number");
    if (number == "") return Results.Text("part-number is required.", statusCode: 400);
    var found = db.Parts
        .Where(p => exact == 1 ? Store.Same(p["part_number"], number) : p["part_number"].Contains(number, StringComparison.OrdinalIgnoreCase))
        .OrderBy(p => p["part_number"], StringComparer.OrdinalIgnoreCase)
        .Skip(Math.Max(offset, 0)).Take(Math.Max(count, 0)).ToList();
    return found.Count == 0 ? Results.Text("No matches found") : Results.Json(found);
});

api.MapPost("/api/v4/library/import", async (HttpRequest req) =>
{
    var lines = (await ReadText(req)).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim() != "").ToList();
    var header = lines.Count > 0 ? ParseCsvLine(lines[0]) : [];
    if (!header.Any(h => Store.PartKey(h) == "part_number"))
        return Results.Json(new { status = "400", message = "The first line must name the columns, one of them 'Part Number'." });
    int inserted = 0, failed = 0;
    foreach (var line in lines.Skip(1))
    {
        var cells = ParseCsvLine(line);
        var part = new Dictionary<string, string>();
        for (var i = 0; i < header.Count; i++) part[header[i]] = i < cells.Count ? cells[i] : "";
        if (part.Where(c => Store.PartKey(c.Key) == "part_number").All(c => c.Value == "")) { failed++; continue; }
        db.AddPart(part);
        inserted++;
    }
    return Results.Json(new { status = "200", inserted = inserted.ToString(), failed = failed.ToString() });
});

api.MapGet("/v3/cadlib/part/{sku}", (string sku) =>
    db.FindPart(sku) is { } part ? Results.Json(part) : Results.Json(new { status = "404", error = $"Part '{sku}' not found." }, statusCode: 404));

api.MapPost("/cadlib/addPart", async (HttpRequest req) =>
{
    var part = Flat(await ReadJson(req));
    if (Get(part, "PartNumber") == "") return Results.Text("PartNumber is required.", statusCode: 400);
    db.AddPart(part);
    return Results.Ok();
});

app.Run();

// ---------- helpers ----------

static async Task<byte[]> ReadBytes(HttpRequest req)
{
    using var ms = new MemoryStream();
    await req.Body.CopyToAsync(ms);
    return ms.ToArray();
}

static async Task<string> ReadText(HttpRequest req) => Encoding.UTF8.GetString(await ReadBytes(req));

static async Task<JsonElement?> ReadJson(HttpRequest req)
{
    try { return JsonDocument.Parse(await ReadText(req)).RootElement; }
    catch (JsonException) { return null; }
}

static Dictionary<string, string> Flat(JsonElement? json) =>
    json is { } j ? Store.Flat(j) : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

static string Get(Dictionary<string, string> d, string key) => d.TryGetValue(key, out var v) ? v.Trim() : "";

static User Me(HttpContext ctx) => (User)ctx.Items["user"]!;

// Raw bytes of an upload; with a wrong (or, when required, missing) MD5Hash header an answer holding "error".
static async Task<(byte[] Data, IResult? Error)> ReadUpload(HttpRequest req, bool md5Required)
{
    var data = await ReadBytes(req);
    var md5 = req.Headers["MD5Hash"].ToString().Trim();
    if (data.Length == 0) return (data, Results.Json(new { status = "error", message = "The body is empty." }));
    if (md5 == "" && md5Required) return (data, Results.Json(new { status = "error", message = "The MD5Hash header is missing." }));
    if (md5 != "" && !md5.Equals(Store.Md5(data), StringComparison.OrdinalIgnoreCase))
        return (data, Results.Json(new { status = "error", message = "The MD5Hash header does not match the received bytes." }));
    return (data, null);
}

// The last path segment as the client sent it, URL-decoded ('+' is a space, as WebUtility.UrlEncode writes it).
static string LastSegment(HttpContext ctx)
{
    var raw = ctx.Features.Get<IHttpRequestFeature>()!.RawTarget.Split('?')[0];
    return WebUtility.UrlDecode(raw[(raw.LastIndexOf('/') + 1)..]).Trim();
}

// One CSV line: comma-separated, fields may be quoted with "" for a quote inside.
static List<string> ParseCsvLine(string line)
{
    var cells = new List<string>();
    var cell = new StringBuilder();
    var quoted = false;
    for (var i = 0; i < line.Length; i++)
    {
        var c = line[i];
        if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
        else if (c == '"') quoted = !quoted;
        else if (c == ',' && !quoted) { cells.Add(cell.ToString().Trim()); cell.Clear(); }
        else cell.Append(c);
    }
    cells.Add(cell.ToString().Trim());
    return cells;
}
