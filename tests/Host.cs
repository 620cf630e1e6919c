/*
 * Gives each test an ABP host on the library's module, bound to a database the test names, and a
 * way to read what that host stored straight from MongoDB as raw BSON, bypassing the library. It
 * also gives a sample template to feed the host. The host and the read-back must name the same
 * database for a test to see its own writes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MongoDB.Bson;
using MongoDB.Driver;
using Volo.Abp;
using Volo.Abp.Modularity;
using ZENVELIX.Common.Domain.Shared.Objects.Company;
using ZENVELIX.Common.Objects.Shared;
using ZENVELIX.Common.Placeholders.HolidayCalendar;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;

namespace HolidayCalendar.Tests;

/// <summary>The host's part: an ABP application on the library's host module, on its own database.</summary>
public static class Host
{
    /// <summary>
    /// Unlike the example's Start, this starts no IBusDepot, so a test that needs running buses has
    /// to start them itself.
    /// </summary>
    public static async Task<IAbpApplicationWithInternalServiceProvider> StartAsync(string database, Action<ServiceConfigurationContext> configure = null)
    {
        var application = await AbpApplicationFactory.CreateAsync<HolidayCalendarPlaceholderLibHostModule>(options =>
        {
            options.UseAutofac();
            // Each database name gives a separate store on the same local server: a template saved
            // by StartAsync("a") is not seen through StoredAsync("b").
            options.Configuration.CommandLineArgs = [$"--ConnectionStrings:ZWPLMongoDb=mongodb://127.0.0.1:27017/{database}"];
            // The callback works on the same service collection before initialization, so a test
            // can add registrations such as a bus. If it is null, the host is left as configured.
            configure?.Invoke(new ServiceConfigurationContext(options.Services));
        });
        await application.InitializeAsync();
        return application;
    }

    /// <summary>The stored template documents, read back through the driver.</summary>
    public static Task<List<BsonDocument>> StoredAsync(string database) => new MongoClient("mongodb://127.0.0.1:27017")
        .GetDatabase(database).GetCollection<BsonDocument>("HolidayCalendarPlaceholderEntity").Find(FilterDefinition<BsonDocument>.Empty).ToListAsync();

    /// <summary>
    /// Each call builds a new DTO with one English title, one holiday on 1 January and two optional
    /// holidays allowed. The tenant and the published flag are taken unchanged from the arguments.
    /// </summary>
    public static HolidayCalendarPlaceholderDto Template(Guid? tenantId, string title, bool isPublished = false) => new()
    {
        TenantId = tenantId,
        Title = new Dictionary<string, NameProperty> { ["en"] = new() { Name = title } },
        AllowOptionalHoliday = true,
        TotalOptionalHolidaysAllowed = 2,
        YearlyHolidays = [new() { Name = "New Year", Date = new DateTime(2027, 1, 1, 0, 0, 0, DateTimeKind.Utc) }],
        IsPublished = isPublished
    };
}
