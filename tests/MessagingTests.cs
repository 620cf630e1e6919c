/*
 * A subscriber application and a publisher application share one RabbitMQ broker, and these tests
 * check what each side stores after a create or an update is published. The xUnit class fixture
 * starts the subscriber first, with an in-memory MassTransit endpoint whose handlers record every
 * subscribed event in a shared concurrent queue. It waits for leftover messages to stop arriving,
 * then starts the publisher. Each test sends through the publisher's app service, polls the queue
 * for the event it expects, and then reads the raw documents stored in both databases.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Xunit;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendarPlaceholderPublisher;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Shared;

namespace HolidayCalendar.Tests;

/// <summary>A subscribing and a publishing service on the broker, their buses started by the host.</summary>
public class Services : IAsyncLifetime
{
    /// <summary>
    /// A fresh GUID in "N" form (32 hex digits, no hyphens) gives each fixture its own database
    /// names.
    /// </summary>
    public readonly string PublisherDatabase = "publisher-" + Guid.NewGuid().ToString("N");
    public readonly string SubscriberDatabase = "subscriber-" + Guid.NewGuid().ToString("N");
    /// <summary>
    /// Bus handler threads write here while test threads read. Entries are never removed, so later
    /// lookups also see events recorded during the startup drain.
    /// </summary>
    public readonly ConcurrentQueue<(Type Event, HolidayCalendarPlaceholderDto Template)> Events = new();
    /// <summary>
    /// Set only in InitializeAsync, and DisposeAsync expects both to be non-null.
    /// </summary>
    public IAbpApplicationWithInternalServiceProvider Publisher, Subscriber;

    public async Task InitializeAsync()
    {
        // The subscriber starts and drains before the publisher exists, so nothing this run sends
        // is counted while the drain loop waits for the count to settle.
        Subscriber = await Host.StartAsync(SubscriberDatabase, context =>
        {
            context.RegisterHolidayCalendarPlaceholderConsumerBus("rabbitmq://127.0.0.1:5672", "holiday-calendar-tests-create", "holiday-calendar-tests-update");
            context.Services.AddMassTransit(x => x.UsingInMemory((_, cfg) => cfg.ReceiveEndpoint("subscribed-events", e =>
            {
                e.Handler<HolidayCalendarPlaceholderCreateSubscribedEvent>(c => Record(c.Message.GetType(), c.Message.HolidayCalendarPlaceholder));
                e.Handler<HolidayCalendarPlaceholderUpdateSubscribedEvent>(c => Record(c.Message.GetType(), c.Message.HolidayCalendarPlaceholder));
            })));
        });
        await Subscriber.ServiceProvider.GetRequiredService<IBusDepot>().Start(CancellationToken.None);
        int seen; // what earlier senders left on the durable queues arrives first: wait until it stops
        // The loop ends when the count stays the same across one 1 s pause. For example, 3 events,
        // then 5, then 5 stops after about 2 s, and empty queues stop it after 1 s.
        do
        {
            seen = Events.Count;
            await Task.Delay(1000);
        }
        while (seen != Events.Count);
        Publisher = await Host.StartAsync(PublisherDatabase, context => context.RegisterHolidayCalendarPlaceholderPublisherBus("rabbitmq://127.0.0.1:5672"));
        await Publisher.ServiceProvider.GetRequiredService<IBusDepot>().Start(CancellationToken.None);
    }

    private Task Record(Type type, HolidayCalendarPlaceholderDto template)
    {
        Events.Enqueue((type, template));
        return Task.CompletedTask;
    }

    /// <summary>
    /// Checks every 100 ms, up to 300 times (about 30 s), for an entry of type TEvent whose English
    /// title matches. It returns the first match in arrival order and throws TimeoutException if
    /// none appears.
    /// </summary>
    public async Task<HolidayCalendarPlaceholderDto> Received<TEvent>(string title)
    {
        for (var attempt = 0; attempt < 300; attempt++)
        {
            var found = Events.FirstOrDefault(e => e.Event == typeof(TEvent) && e.Template.Title["en"].Name == title);
            // The default tuple from FirstOrDefault has a null Template, so null means no match
            // yet.
            if (found.Template != null)
            {
                return found.Template;
            }
            await Task.Delay(100);
        }
        throw new TimeoutException($"no {typeof(TEvent).Name} for {title}");
    }

    public async Task DisposeAsync()
    {
        // The publisher is stopped before the subscriber. In each application the bus is stopped
        // before shutdown and disposal.
        foreach (var application in new[] { Publisher, Subscriber })
        {
            await application.ServiceProvider.GetRequiredService<IBusDepot>().Stop(CancellationToken.None);
            await application.ShutdownAsync();
            application.Dispose();
        }
    }
}

public class MessagingTests(Services services) : IClassFixture<Services>
{
    /// <summary>
    /// Resolved from the publisher's provider on each access, so no test holds a service instance
    /// across tests.
    /// </summary>
    private IHolidayCalendarPlaceholderPublisherAppService Sender => services.Publisher.ServiceProvider.GetRequiredService<IHolidayCalendarPlaceholderPublisherAppService>();

    [Fact]
    public async Task Create_and_publish_stores_and_marks_the_template_and_the_subscriber_stores_its_copy()
    {
        await Sender.CreateHolidayCalendarPlaceholderAndPublish(Host.Template(null, "Created"));

        var received = await services.Received<HolidayCalendarPlaceholderCreateSubscribedEvent>("Created");
        // The publisher's document is found by the id carried in the received event. IsPublished
        // shows it was marked after sending.
        var sent = Assert.Single(await Host.StoredAsync(services.PublisherDatabase), d => d["_id"].AsGuid == received.Id);
        Assert.True(sent["IsPublished"].AsBoolean);
        // The subscriber's copy is matched by title because it is stored under a different id from
        // the published one.
        var copy = Assert.Single(await Host.StoredAsync(services.SubscriberDatabase), c => c["Title"]["en"]["Name"] == "Created");
        Assert.NotEqual(received.Id, copy["_id"].AsGuid);
        Assert.Equal("New Year", copy["YearlyHolidays"][0]["Name"].AsString);
    }

    [Fact]
    public async Task Update_and_publish_replaces_the_stored_fields_and_the_subscriber_raises_the_new_title()
    {
        await Sender.CreateHolidayCalendarPlaceholderAndPublish(Host.Template(null, "Original"));
        // The DTO received from the subscriber keeps the publisher's id, so it can serve as the
        // update input.
        var template = await services.Received<HolidayCalendarPlaceholderCreateSubscribedEvent>("Original");
        template.Title["en"].Name = "Renamed";

        await Sender.UpdateHolidayCalendarPlaceholderAndPublish(template);

        var received = await services.Received<HolidayCalendarPlaceholderUpdateSubscribedEvent>("Renamed");
        Assert.Equal(template.Id, received.Id);
        var sent = Assert.Single(await Host.StoredAsync(services.PublisherDatabase), d => d["_id"].AsGuid == template.Id);
        Assert.Equal("Renamed", sent["Title"]["en"]["Name"].AsString);
        Assert.True(sent["IsPublished"].AsBoolean);
    }

    [Fact]
    public async Task A_null_template_throws_and_nothing_is_stored_or_sent()
    {
        // The fixture is shared by every test in the class, so baseline counts are taken first
        // rather than assuming empty stores.
        var stored = (await Host.StoredAsync(services.PublisherDatabase)).Count;
        var events = services.Events.Count;

        await Assert.ThrowsAsync<ArgumentNullException>(() => Sender.CreateHolidayCalendarPlaceholderAndPublish(null));
        await Assert.ThrowsAsync<ArgumentNullException>(() => Sender.UpdateHolidayCalendarPlaceholderAndPublish(null));

        // Gives any stray message or write time to land before the counts are compared.
        await Task.Delay(500);
        Assert.Equal(stored, (await Host.StoredAsync(services.PublisherDatabase)).Count);
        Assert.Equal(events, services.Events.Count);
    }
}
