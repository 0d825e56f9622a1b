// Stand-in for the remote API of the business-inspection system, which can't be had here. It serves
// under /api/ every endpoint that the client's services and ImageRequest call, on a data set loaded
// at start from seed.json and kept in memory. Sign-in is a plain stand-in: the seed's users and
// passwords, answered with a JWT whose "Name" claim is the inspector's name.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.IdentityModel.Tokens;

namespace RemoteApi
{
    /// <summary>
    /// The data set: tables of JSON records under the callers' own property names, and files by name.
    /// </summary>
    public class Store
    {
        private readonly Dictionary<string, List<JsonObject>> _tables = new();
        public Dictionary<string, byte[]> Files { get; } = new();

        public List<JsonObject> this[string table] => _tables.TryGetValue(table, out var rows) ? rows : _tables[table] = new List<JsonObject>();

        /// <summary>
        /// Reads seed.json. Its years are counted back from the current one ("yearsAgo"), so that a
        /// permit printed "this year" stays so.
        /// </summary>
        public static Store Load(string path)
        {
            var store = new Store();
            var options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
            var seed = JsonNode.Parse(File.ReadAllText(path), options)!.AsObject();
            foreach (var (table, rows) in seed)
            {
                if (table == "files")
                {
                    foreach (var (name, content) in rows!.AsObject())
                    {
                        store.Files[name] = Convert.FromBase64String(content!.GetValue<string>());
                    }
                    continue;
                }
                store[table].AddRange(rows!.AsArray().Select(row => row!.AsObject()));
            }
            int year = DateTime.Now.Year;
            foreach (var line in store["lines"])
            {
                line["year"] = year - (int)line["yearsAgo"]!;
            }
            foreach (var permit in store["permits"])
            {
                permit["DatePrinted"] = new DateTime(year - (int)permit["yearsAgo"]!, 1, 15);
            }
            return store;
        }

        public IEnumerable<JsonObject> Where(string table, string field, string? value)
        {
            return this[table].Where(row => (string?)row[field] == value);
        }
    }

    public static class RemoteApi
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            string seed = builder.Configuration["Seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            builder.Services.AddSingleton(Store.Load(seed));
            builder.Services.AddCors();
            // The client posts camelCase JSON; records are read case-insensitively and kept as sent.
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);

            var app = builder.Build();
            app.UseCors(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());
            var signingKey = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));

            app.MapPost("/api/Authentication/login", (JsonObject login, Store store) =>
            {
                var user = store.Where("users", "Username", (string?)login["username"])
                    .FirstOrDefault(u => (string?)u["Password"] == (string?)login["password"]);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                var token = new JwtSecurityToken(
                    claims: new[] { new Claim("Name", (string)user["Name"]!) },
                    expires: DateTime.UtcNow.AddHours(8),
                    signingCredentials: new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256));
                return Results.Text(new JwtSecurityTokenHandler().WriteToken(token));
            });

            app.MapGet("/api/Business/getBusiness_byTXN", (string? txn, Store store) => store.Where("businesses", "TXN", txn));
            app.MapGet("/api/Business/getBusinessDetails_byLCN", (string? lcn, Store store) => store.Where("businesses", "LCN", lcn));
            app.MapGet("/api/Business/getBusinessLines_byTXN", (string? txn, Store store) => store.Where("lines", "TXN", txn));
            // Permit records come oldest first: the verifier shows the last one.
            app.MapGet("/api/Business/getPermit_byPermitNo", (string? permitNo, Store store) =>
                store.Where("permits", "PermitNo", permitNo).OrderBy(p => (DateTime)p["DatePrinted"]!));
            app.MapGet("/api/Business/getPermit_byLCNNo", (string? lcn, Store store) =>
                store.Where("permits", "LCN", lcn).OrderBy(p => (DateTime)p["DatePrinted"]!));

            app.MapGet("/api/Inspection/getForInspection_list", (string? inspectedBy, Store store) =>
                store.Where("trackings", "inspectedBy", inspectedBy).Where(t => (string?)t["InspectionStatus"] != "Inspected"));
            app.MapGet("/api/Inspection/getSelected_inspection", (string? txn, Store store) => store.Where("trackings", "TXN", txn));
            app.MapGet("/api/Inspection/getAmendment_Inspection", (string? tracking, Store store) => store.Where("amendmentRemarks", "TrackingNo", tracking));

            app.MapPost("/api/Inspection/create_tracking", (JsonObject inspection, Store store) => Save(store, "inspections", inspection));
            app.MapPost("/api/Inspection/createAmendment_tracking", (JsonObject amendment, Store store) => Save(store, "amendments", amendment));
            app.MapPost("/api/Inspection/update_tracking", (JsonObject update, Store store) => Save(store, "trackingUpdates", update));
            // The report goes onto the TXN's tracking, which is then inspected and leaves the list.
            app.MapPost("/api/Inspection/create_report", (JsonObject report, Store store) =>
            {
                foreach (var tracking in store.Where("trackings", "TXN", (string?)report["TXN"]))
                {
                    foreach (var (field, value) in report.Where(field => field.Value != null))
                    {
                        tracking[field] = value!.DeepClone();
                    }
                    tracking["InspectionStatus"] = "Inspected";
                }
                return Save(store, "reports", report);
            });

            app.MapPost("/api/File/upload_file", async (string folderName, HttpRequest request, Store store) =>
            {
                var form = await request.ReadFormAsync();
                var results = new List<object>();
                foreach (var file in form.Files.GetFiles("files"))
                {
                    using var content = new MemoryStream();
                    await file.CopyToAsync(content);
                    store.Files[folderName + "/" + file.FileName] = content.ToArray();
                    results.Add(new { FileName = file.FileName, StoredFileName = folderName + "/" + file.FileName, Size = file.Length });
                }
                return Results.Ok(results);
            }).DisableAntiforgery();
            app.MapGet("/api/File/get_file", (string? fileName, Store store) => GetFile(store, fileName));
            app.MapGet("/api/File/get_establishment", (string? fileName, Store store) => GetFile(store, fileName));
            return app;
        }

        private static IResult Save(Store store, string table, JsonObject record)
        {
            lock (store)
            {
                store[table].Add(record);
            }
            return Results.Text("Success");
        }

        private static IResult GetFile(Store store, string? fileName)
        {
            return fileName != null && store.Files.TryGetValue(fileName, out var content)
                ? Results.File(content, "image/png")
                : Results.NotFound();
        }
    }
}
