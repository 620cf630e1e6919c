// The host's part, in short: a subscribing and a publishing service, each an ABP application on
// HolidayCalendarPlaceholderLibHostModule with its own database. Creates and publishes the template
// in the JSON file named on the command line, updates it with a changed title and publishes that,
// then lists, publishes and lists again the subscriber's unpublished templates under its tenant.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MassTransit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using ZENVELIX.Common.Placeholders.HolidayCalendar;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendarPlaceholderPublisher;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Shared;

var settings = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build();
var rabbitMqHost = settings["RabbitMqHost"];
var template = JsonSerializer.Deserialize<HolidayCalendarPlaceholderDto>(File.ReadAllText(args[0]));
HolidayCalendarPlaceholderDto stored = null;
var created = new TaskCompletionSource<HolidayCalendarPlaceholderDto>();
var updated = new TaskCompletionSource<HolidayCalendarPlaceholderDto>();

var subscriber = await Start(settings.GetConnectionString("Subscriber"), context =>
{
    context.RegisterHolidayCalendarPlaceholderConsumerBus(rabbitMqHost, "example-subscriber-create", "example-subscriber-update");
    // The host's default bus is the local bus on which the consumers raise their events. The durable
    // queues also hold what other senders on the same exchanges (such as the tests) sent meanwhile:
    // those events are printed too, but the example waits for its own template's.
    context.Services.AddMassTransit(x => x.UsingInMemory((_, cfg) => cfg.ReceiveEndpoint("example-local-events", e =>
    {
        e.Handler<HolidayCalendarPlaceholderCreateSubscribedEvent>(c => Received(created, Titles(c.Message.HolidayCalendarPlaceholder) == Titles(template), c.Message.GetType().Name, c.Message.HolidayCalendarPlaceholder));
        e.Handler<HolidayCalendarPlaceholderUpdateSubscribedEvent>(c => Received(updated, c.Message.HolidayCalendarPlaceholder.Id == stored?.Id, c.Message.GetType().Name, c.Message.HolidayCalendarPlaceholder));
    })));
});
var publisher = await Start(settings.GetConnectionString("Publisher"), context => context.RegisterHolidayCalendarPlaceholderPublisherBus(rabbitMqHost));

var sender = publisher.ServiceProvider.GetRequiredService<IHolidayCalendarPlaceholderPublisherAppService>();
await sender.CreateHolidayCalendarPlaceholderAndPublish(template);

// The created event carries the sender's stored template, with the sender's id.
stored = await created.Task.WaitAsync(TimeSpan.FromSeconds(30));
foreach (var title in stored.Title.Values)
{
    title.Name += " (changed)";
}
await sender.UpdateHolidayCalendarPlaceholderAndPublish(stored);
await updated.Task.WaitAsync(TimeSpan.FromSeconds(30));

var appService = subscriber.ServiceProvider.GetRequiredService<IHolidayCalendarPlaceholderAppService>();
using (subscriber.ServiceProvider.GetRequiredService<ICurrentTenant>().Change(template.TenantId))
{
    List("Subscriber's unpublished templates", await appService.GetUnpublishedCalendarAsync());
    await appService.PublisHolidayCalendarPlaceholder();
    List("Subscriber's unpublished templates after publishing", await appService.GetUnpublishedCalendarAsync());
}

foreach (var application in new[] { publisher, subscriber })
{
    await application.ServiceProvider.GetRequiredService<IBusDepot>().Stop(CancellationToken.None);
    await application.ShutdownAsync();
}

static async Task<IAbpApplicationWithInternalServiceProvider> Start(string connectionString, Action<ServiceConfigurationContext> configure)
{
    var application = await AbpApplicationFactory.CreateAsync<HolidayCalendarPlaceholderLibHostModule>(options =>
    {
        options.UseAutofac();
        options.Configuration.CommandLineArgs = [$"--ConnectionStrings:ZWPLMongoDb={connectionString}"];
        configure(new ServiceConfigurationContext(options.Services));
    });
    await application.InitializeAsync();
    // An application from AbpApplicationFactory runs no hosted service, so its buses are started here.
    await application.ServiceProvider.GetRequiredService<IBusDepot>().Start(CancellationToken.None);
    return application;
}

static string Titles(HolidayCalendarPlaceholderDto template) => string.Join(", ", template.Title.Select(t => $"{t.Key}: {t.Value.Name}"));

static Task Received(TaskCompletionSource<HolidayCalendarPlaceholderDto> received, bool awaited, string name, HolidayCalendarPlaceholderDto template)
{
    Console.WriteLine($"Local event {name}: {Titles(template)}");
    if (awaited)
    {
        received.TrySetResult(template);
    }
    return Task.CompletedTask;
}

static void List(string heading, List<HolidayCalendarPlaceholderDto> templates)
{
    Console.WriteLine($"{heading}: {templates.Count}");
    foreach (var template in templates)
    {
        Console.WriteLine($"  {template.Id} {Titles(template)}; {template.YearlyHolidays?.Count ?? 0} holidays, {template.TotalOptionalHolidaysAllowed} optional allowed");
    }
}
