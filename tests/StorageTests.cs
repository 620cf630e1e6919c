/*
 * Each test starts its own application on this instance's database, calls the placeholder app
 * service, and inspects the raw stored documents through Host.StoredAsync. xUnit builds a new
 * class instance per test, so no test sees another's documents, which lets Assert.Single count
 * every stored document.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.MultiTenancy;
using Xunit;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;

namespace HolidayCalendar.Tests;

public class StorageTests
{
    private readonly string _database = "storage-" + Guid.NewGuid().ToString("N");

    [Fact]
    public async Task CreateAsync_stores_the_template_under_a_generated_id_and_leaves_out_null_members()
    {
        using var application = await Host.StartAsync(_database);
        var appService = application.ServiceProvider.GetRequiredService<IHolidayCalendarPlaceholderAppService>();
        var input = Host.Template(null, "Plain");
        // A preset id shows that CreateAsync assigns its own instead.
        input.Id = Guid.NewGuid();
        // A null member here should leave no matching field in the stored document.
        input.YearlyHolidays = null;

        var stored = await appService.CreateAsync(input);

        Assert.NotEqual(Guid.Empty, stored.Id);
        Assert.NotEqual(input.Id, stored.Id);
        var document = Assert.Single(await Host.StoredAsync(_database), d => d["_id"].AsGuid == stored.Id);
        Assert.Equal("Plain", document["Title"]["en"]["Name"].AsString);
        // The template was created with a null tenant, so no TenantId field is written.
        Assert.False(document.Contains("TenantId"));
        Assert.False(document.Contains("YearlyHolidays"));
    }

    [Fact]
    public async Task GetUnpublishedCalendarAsync_returns_only_the_ambient_tenants_unpublished_templates()
    {
        using var application = await Host.StartAsync(_database);
        var appService = application.ServiceProvider.GetRequiredService<IHolidayCalendarPlaceholderAppService>();
        var currentTenant = application.ServiceProvider.GetRequiredService<ICurrentTenant>();
        Guid tenant = Guid.NewGuid(), other = Guid.NewGuid();
        await appService.CreateAsync(Host.Template(tenant, "Tenant pending"));
        await appService.CreateAsync(Host.Template(tenant, "Tenant published", isPublished: true));
        await appService.CreateAsync(Host.Template(other, "Other pending"));
        await appService.CreateAsync(Host.Template(null, "Host pending"));

        // Inside this block the ambient tenant is `tenant`, so only its unpublished template is
        // returned, not its published one or other tenants'.
        using (currentTenant.Change(tenant))
        {
            var pending = Assert.Single(await appService.GetUnpublishedCalendarAsync());
            Assert.Equal("Tenant pending", pending.Title["en"].Name);
            Assert.Equal("New Year", Assert.Single(pending.YearlyHolidays).Name);
        }
        // After the block the ambient tenant reverts to none, and only the template created with a
        // null tenant is returned.
        Assert.Equal("Host pending", Assert.Single(await appService.GetUnpublishedCalendarAsync()).Title["en"].Name);
    }

    [Fact]
    public async Task Publishing_marks_a_template_once_and_PublisHolidayCalendarPlaceholder_marks_all_pending()
    {
        using var application = await Host.StartAsync(_database);
        var appService = application.ServiceProvider.GetRequiredService<IHolidayCalendarPlaceholderAppService>();
        var first = await appService.CreateAsync(Host.Template(null, "First"));
        await appService.CreateAsync(Host.Template(null, "Second"));
        await appService.CreateAsync(Host.Template(null, "Third"));

        // The first call marks it and returns true. A second call on the same id and a call on an
        // unknown id both return false, which leaves 2 of the 3 pending.
        Assert.True(await appService.UpdateCalendarAsPublishedAsync(first.Id));
        Assert.False(await appService.UpdateCalendarAsPublishedAsync(first.Id));
        Assert.False(await appService.UpdateCalendarAsPublishedAsync(Guid.NewGuid()));
        Assert.Equal(2, (await appService.GetUnpublishedCalendarAsync()).Count);

        // Marks the remaining pending templates, so the pending list comes back empty.
        await appService.PublisHolidayCalendarPlaceholder();

        Assert.Empty(await appService.GetUnpublishedCalendarAsync());
    }

    [Fact]
    public async Task UpdateAsync_replaces_the_stored_fields_and_throws_for_an_unknown_id()
    {
        using var application = await Host.StartAsync(_database);
        var appService = application.ServiceProvider.GetRequiredService<IHolidayCalendarPlaceholderAppService>();
        var stored = await appService.CreateAsync(Host.Template(null, "Before"));
        stored.Title["en"].Name = "After";
        stored.TotalOptionalHolidaysAllowed = 5;

        await appService.UpdateAsync(stored);

        // Only one document exists because this test's database holds only what it created.
        var document = Assert.Single(await Host.StoredAsync(_database));
        Assert.Equal("After", document["Title"]["en"]["Name"].AsString);
        Assert.Equal(5, document["TotalOptionalHolidaysAllowed"].AsInt32);
        // No stored field name may start with '@'.
        Assert.DoesNotContain(document.Names, n => n.StartsWith('@'));
        stored.Id = Guid.NewGuid();
        // An id with no stored document makes UpdateAsync throw ApplicationException.
        await Assert.ThrowsAsync<ApplicationException>(() => appService.UpdateAsync(stored));
    }
}
