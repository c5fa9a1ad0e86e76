/*
 * Integration tests that drive the API over HTTP through WebApplicationFactory. Each test signs in
 * with headers as a new user of a fresh application and works under its own object id, so tests
 * never see each other's data. Helpers post items, unwrap the "data" field of a 200 reply and read
 * the "ref" values from a list. The theories run each case for both comments and reactions.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Hangfire;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Communication.Entities;
using GALREVAN.Communication.Entities.Enums;
using Xunit;

namespace GALREVAN.Communication.Apis.Tests;

public class ApiTests : IClassFixture<WebApplicationFactory<Startup>>
{
    private readonly WebApplicationFactory<Startup> _factory;
    private readonly HttpClient _client;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own object id, and list
    /// queries filter by it.
    /// </summary>
    private readonly Guid _objectId = Guid.NewGuid();

    public ApiTests(WebApplicationFactory<Startup> factory)
    {
        _factory = factory;
        _client = SignIn(Guid.NewGuid());
    }

    /// <summary>
    /// Every request from this client carries the X-User-Id and X-Application-Id headers, with a
    /// fresh user id for each client.
    /// </summary>
    private HttpClient SignIn(Guid applicationId)
    {
        var client = _factory.CreateClient();
        client.DefaultRequestHeaders.Add("X-User-Id", Guid.NewGuid().ToString());
        client.DefaultRequestHeaders.Add("X-Application-Id", applicationId.ToString());
        return client;
    }

    /// <summary>
    /// Any status other than 200 fails the test; the reply's properties are read in camelCase.
    /// </summary>
    private static async Task<JsonElement> DataAsync(HttpResponseMessage response)
    {
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("data");
    }

    /// <summary>
    /// One body serves both resources: Message is for comments and TheReaction for reactions. The
    /// default "4" is numeric, so a default reaction counts as a rating.
    /// </summary>
    private async Task<JsonElement> CreateAsync(string resource, string reference = "r1", string reaction = "4", HttpClient client = null) =>
        await DataAsync(await (client ?? _client).PostAsJsonAsync($"/v1/{resource}",
            new { ObjectId = _objectId, Ref = reference, Message = "hi", TheReaction = reaction }));

    private async Task<string[]> RefsAsync(string url) =>
        (await DataAsync(await _client.GetAsync(url))).EnumerateArray().Select(x => x.GetProperty("ref").GetString()).ToArray();

    [Theory, InlineData("comment"), InlineData("reaction")]
    public async Task Create_ThenGet_ReturnsTheItem(string resource)
    {
        var id = (await CreateAsync(resource)).GetProperty("id");

        var item = await DataAsync(await _client.GetAsync($"/v1/{resource}/{id}"));

        Assert.Equal("r1", item.GetProperty("ref").GetString());
        Assert.Equal(_objectId, item.GetProperty("objectId").GetGuid());
    }

    [Theory, InlineData("comment"), InlineData("reaction")]
    public async Task GetAll_SortsAndPagesTheObjectsItems(string resource)
    {
        // The items are created in the order a, c, b, so a correct sort has to reorder them.
        foreach (var reference in new[] { "a", "c", "b" })
            await CreateAsync(resource, reference);

        // Descending by Ref with size 2 gives c, b. Ascending, page 2 skips a and b and leaves c.
        Assert.Equal(new[] { "c", "b" }, await RefsAsync($"/v1/{resource}?objectId={_objectId}&size=2&sort=-Ref"));
        Assert.Equal(new[] { "c" }, await RefsAsync($"/v1/{resource}?objectId={_objectId}&size=2&page=2&sort=Ref"));
    }

    [Theory, InlineData("comment", "CommentNotFound"), InlineData("reaction", "ReactionNotFound")]
    public async Task Update_KeepsTheFieldsItsBodyLeavesOut_AndRefusesAnUnknownId(string resource, string notFound)
    {
        var id = (await CreateAsync(resource)).GetProperty("id");

        // The body sets only ObjectType; the checks expect Ref and ObjectId to keep their created
        // values.
        var updated = await DataAsync(await _client.PutAsJsonAsync($"/v1/{resource}/{id}", new { ObjectType = "post" }));
        var unknown = await _client.PutAsJsonAsync($"/v1/{resource}/{Guid.NewGuid()}", new { ObjectType = "post" });

        Assert.Equal("post", updated.GetProperty("objectType").GetString());
        Assert.Equal("r1", updated.GetProperty("ref").GetString());
        Assert.Equal(_objectId, updated.GetProperty("objectId").GetGuid());
        Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        Assert.Contains(notFound, await unknown.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Comments delete many at "delete", reactions at "delete/many".
    /// </summary>
    [Theory, InlineData("comment", "delete"), InlineData("reaction", "delete/many")]
    public async Task Delete_AndDeleteMany_RemoveTheItems(string resource, string deleteMany)
    {
        var ids = new[] { await CreateAsync(resource, "a"), await CreateAsync(resource, "b"), await CreateAsync(resource, "c") }
            .Select(x => x.GetProperty("id").GetGuid()).ToArray();

        Assert.Equal("a", (await DataAsync(await _client.DeleteAsync($"/v1/{resource}/{ids[0]}"))).GetProperty("ref").GetString());
        // ids[1..] holds the last two ids, so after both deletions the object has no items left.
        Assert.True((await DataAsync(await _client.PostAsJsonAsync($"/v1/{resource}/{deleteMany}", ids[1..]))).GetBoolean());
        Assert.Empty(await RefsAsync($"/v1/{resource}?objectId={_objectId}"));
    }

    [Fact]
    public async Task SetStatus_MovesTheCommentToTheLatestOfThatStatus()
    {
        // This comment keeps its default status, WaitingForApproval.
        await CreateAsync("comment", "waiting");
        var id = (await CreateAsync("comment", "approved")).GetProperty("id");

        var approved = await DataAsync(await _client.PostAsJsonAsync($"/v1/comment/{id}/status", new { StatusObj = CommentStatusEnums.Approved }));

        Assert.Equal((int)CommentStatusEnums.Approved, approved.GetProperty("statusObj").GetInt32());
        Assert.Equal(new[] { "approved" }, await RefsAsync("/v1/comment/latest?status=Approved"));
        // With no status given, only the comment still waiting is expected back.
        Assert.Equal(new[] { "waiting" }, await RefsAsync("/v1/comment/latest"));
        // A date one day ahead leaves out every comment created during the test.
        Assert.Empty(await RefsAsync($"/v1/comment/latest?date={DateTime.UtcNow.AddDays(1):yyyy-MM-dd}"));
    }

    [Fact]
    public async Task AnotherApplication_CannotReadOrChangeTheItem()
    {
        // A client of another application is expected to read null and get 400 on delete, while
        // the owner can still read the item.
        var id = (await CreateAsync("comment")).GetProperty("id");
        var other = SignIn(Guid.NewGuid());

        Assert.Equal(JsonValueKind.Null, (await DataAsync(await other.GetAsync($"/v1/comment/{id}"))).ValueKind);
        Assert.Equal(HttpStatusCode.BadRequest, (await other.DeleteAsync($"/v1/comment/{id}")).StatusCode);
        Assert.Equal(JsonValueKind.Object, (await DataAsync(await _client.GetAsync($"/v1/comment/{id}"))).ValueKind);
    }

    [Fact]
    public async Task ACallWithoutASignedInUser_Gets401() =>
        Assert.Equal(HttpStatusCode.Unauthorized, (await _factory.CreateClient().GetAsync("/v1/reaction")).StatusCode);

    [Fact]
    public async Task HangfireDashboard_RefusesAClientFromAnotherMachine() =>
        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync("/hangfire")).StatusCode);

    [Fact]
    public async Task Swagger_ListsBothControllers()
    {
        // Swagger paths keep the version placeholder, which both routes are expected to contain.
        var json = await _client.GetStringAsync("/swagger/v1/swagger.json");

        Assert.Contains("/v{api-version}/comment", json);
        Assert.Contains("/v{api-version}/reaction", json);
    }

    [Fact]
    public async Task UpdateAverageNumberJob_AveragesTheNumericReactionsOnly()
    {
        // The reactions go to the application named by the ApplicationId setting, the one whose
        // summaries the job is expected to rebuild.
        var client = SignIn(Guid.Parse(_factory.Services.GetRequiredService<IConfiguration>()["ApplicationId"]));
        foreach (var reaction in new[] { "4", "5", "like" })
            await CreateAsync("reaction", reaction: reaction, client: client);

        // TriggerJob only queues the run. The loop then polls up to 100 times, 100 ms apart (about
        // 10 seconds), each time in a new scope so a fresh context reads the database.
        RecurringJob.TriggerJob("UpdateAverageNumber");
        RateSummary summary = null;
        for (var i = 0; i < 100 && summary == null; i++)
        {
            await Task.Delay(100);
            using var scope = _factory.Services.CreateScope();
            summary = scope.ServiceProvider.GetRequiredService<CommunicationDbContext>().RateSummaries.FirstOrDefault(x => x.ObjectId == _objectId);
        }

        // Of "4", "5" and "like", only the two numbers count: (4 + 5) / 2 = 4.5.
        Assert.Equal(2, summary?.Count);
        Assert.Equal(4.5m, summary.AverageNumber);
    }
}
