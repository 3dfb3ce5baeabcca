/*
 * Runs the example program in memory against a fresh SQLite file for each factory. It checks the
 * JSON envelopes the ResultFilter produces: code 1 with data on success, and code 3 with the
 * exception message when an action throws. The factory deletes its database file on dispose.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;

namespace Jalrano.Tests;

/// <summary>
/// The example program on a throwaway SQLite file.
/// </summary>
public class ExampleFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// A new GUID per factory keeps each test on its own database file.
    /// </summary>
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"jalrano-{Guid.NewGuid():N}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // Overrides ConnectionStrings:Default, the key ExampleStartup reads.
        builder.ConfigureAppConfiguration(c => c.AddInMemoryCollection(new Dictionary<string, string?> { ["ConnectionStrings:Default"] = $"Data Source={_database}" }));
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Pooled SQLite connections can keep the file open after the host stops; clearing them
        // lets File.Delete succeed.
        SqliteConnection.ClearAllPools();
        File.Delete(_database);
    }
}

public class ExampleTests
{
    [Fact]
    public async Task Product_RoundTripsThroughTheDynamicRoutesAndEnvelopes()
    {
        using var factory = new ExampleFactory();
        var client = factory.CreateClient();

        Assert.Equal("""{"code":1,"msg":"","data":1}""", await (await client.PostAsJsonAsync("/Product/Add", new { name = "pen", price = 2.5 })).Content.ReadAsStringAsync());
        await client.PostAsJsonAsync("/Product/Add", new { name = "ink", price = 1 });
        Assert.Equal("""{"code":1,"msg":"","data":[{"id":1,"name":"pen","price":2.5},{"id":2,"name":"ink","price":1}]}""", await client.GetStringAsync("/Product/GetList"));
        // The update sends no name, yet the next check still expects "pen".
        await client.PutAsJsonAsync("/Product/Update", new { id = 1, price = 3 });
        Assert.Equal("""{"code":1,"msg":"","data":{"id":1,"name":"pen","price":3}}""", await client.GetStringAsync("/Product/1"));
        Assert.Equal("""{"code":1,"msg":"","data":1}""", await (await client.DeleteAsync("/Product/2")).Content.ReadAsStringAsync());
        Assert.Equal("""{"code":3,"msg":"Sequence contains no elements.","data":null}""", await client.GetStringAsync("/Product/2"));
    }

    [Fact]
    public async Task Operator_LoginKeepsTheProfileForTheSignedInUser()
    {
        using var factory = new ExampleFactory();
        var client = factory.CreateClient();

        await client.PostAsJsonAsync("/Operator/Login", new { account = "ann", iSystem = true });

        Assert.Equal("""{"code":1,"msg":"","data":{"account":"ann","iSystem":true}}""", await client.GetStringAsync("/Operator/GetCurrent"));
        // A fresh client has no cookie, so GetCurrent gives code 3 instead of ann's profile.
        Assert.StartsWith("""{"code":3,""", await factory.CreateClient().GetStringAsync("/Operator/GetCurrent"));
    }
}
