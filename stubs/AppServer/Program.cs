// The stand-in for the app's server: answers every address that ServerAccess builds and a
// repository calls, from the data it keeps in memory (see Store.cs). Blob storage is Azurite, mail
// goes to the console and the outbox folder. Settings: appsettings.json beside this file.
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;
using BRINENOR.StandIn;
using Newtonsoft.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var blobs = new Blobs(app.Configuration["BlobStorage"]);
await blobs.Init();
var store = new Store(app.Configuration, blobs);

// Test-only controls, on only when the tests start the server: what a real app store or Facebook
// would decide, and the debug log the server keeps.
if (app.Configuration["BRINENOR_TEST_HOOKS"] == "1")
{
    app.MapPost("/stub/paid", async ctx => { store.MarkPaid(await new StreamReader(ctx.Request.Body).ReadToEndAsync()); });
    app.MapPut("/stub/facebook/{userName}", async (HttpContext ctx, string userName) =>
        await Send(ctx, store.SetFacebookMedia(userName, JsonConvert.DeserializeObject<List<FacebookMultimedia>>(await new StreamReader(ctx.Request.Body).ReadToEndAsync()))));
    app.MapGet("/stub/debuglog", ctx => Send(ctx, store.DebugLog()));
}

app.Map("/{area}/{name}", async (HttpContext ctx, string area, string name) =>
{
    var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
    var query = ctx.Request.Query;
    var key = (string)query["Key"];
    var reply = await store.Handle($"{area}/{name}", key, ctx.Request.Headers[SdToken.HeaderName], s => query[s], body);
    await Send(ctx, reply);
});

app.Run();

static async Task Send(HttpContext ctx, Reply reply)
{
    ctx.Response.StatusCode = reply.Status;
    ctx.Response.ContentType = "application/json";
    await ctx.Response.WriteAsync(JsonConvert.SerializeObject(reply.Body));
}
