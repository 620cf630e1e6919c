/*
 * Registers the MassTransit RabbitMQ bus under IHolidayCalendarPlaceholderRMQBus in one of two
 * roles, publisher or consumer. Both roles name the create and update exchanges with the same two
 * constants, which lets consumer queues bind to the exchanges the publisher sends to. The
 * publisher role declares those exchanges as durable fanout exchanges. The consumer role connects
 * the create and update consumers to their own durable, lazy queues, whose names the caller
 * supplies.
 */
using MassTransit;
using MassTransit.Transports.Fabric;
using Volo.Abp;
using Volo.Abp.Modularity;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Consumers;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Shared
{
    public static class HolidayCalendarBusRegistrationExtensions
    {
        private const string RabbitMqHost = "rabbitmq://10.1.0.4:5672";
        /// <summary>
        /// These exchange names must be the same in every publishing and consuming service, or
        /// messages reach no queue.
        /// </summary>
        private const string CreateEntityName = "CreateHolidayCalendarPlaceholder";
        private const string UpdateEntityName = "UpdateHolidayCalendarPlaceholder";

        /// <summary>
        /// Publisher role: it adds no consumers, so this bus only sends. A null context throws from
        /// Check.NotNull, while the host string goes to RabbitMQ unchecked.
        /// </summary>
        public static void RegisterHolidayCalendarPlaceholderPublisherBus(this ServiceConfigurationContext context, string rabbitMqHost)
        {
            Check.NotNull(context, nameof(context));

            context.Services.AddMassTransit<IHolidayCalendarPlaceholderRMQBus>(x =>
            {
                x.UsingRabbitMq((t, cfg) =>
                {
                    cfg.Host(rabbitMqHost);

                    cfg.Message<CreateHolidayCalendarPlaceholderEto>(m => { m.SetEntityName(CreateEntityName); });
                    cfg.Message<UpdateHolidayCalendarPlaceholderEto>(m => { m.SetEntityName(UpdateEntityName); });

                    cfg.Publish<CreateHolidayCalendarPlaceholderEto>(y =>
                    {
                        // FanOut converts to the RabbitMQ type string "fanout", so every queue
                        // bound to the exchange gets its own copy of each message.
                        y.ExchangeType = ExchangeType.FanOut.ToString().ToLower();
                        // With AutoDelete off and Durable on, the exchange stays declared when no
                        // queue is bound and survives a broker restart.
                        y.AutoDelete = false;
                        y.Durable = true;
                    });

                    cfg.Publish<UpdateHolidayCalendarPlaceholderEto>(y =>
                    {
                        y.ExchangeType = ExchangeType.FanOut.ToString().ToLower();
                        y.AutoDelete = false;
                        y.Durable = true;
                    });
                });
            });
        }

        /// <summary>
        /// Consumer role, using this library's two consumer classes. Services that bind differently
        /// named endpoints each receive every message, while instances that share an endpoint name
        /// compete for the same messages.
        /// </summary>
        public static void RegisterHolidayCalendarPlaceholderConsumerBus(this ServiceConfigurationContext context, string rabbitMqHost, string createServiceEndpoint, string updateServiceEndpoint)
        {
            Check.NotNull(context, nameof(context));

            context.CommonConfigurator<CreateHolidayCalendarPlaceholderConsumer, UpdateHolidayCalendarPlaceholderConsumer>
                (rabbitMqHost, CreateEntityName, UpdateEntityName, createServiceEndpoint, updateServiceEndpoint);
        }

        /// <summary>
        /// Generic so other consumer types can be supplied, while the constraints tie the first
        /// type to create messages and the second to update messages.
        /// </summary>
        private static void CommonConfigurator<TCreateConsumer, TUpdateConsumer>(this ServiceConfigurationContext context, string rabbitMqHost, string createEntityName,
           string updateEntityName, string createEndpoint, string updateEndpoint)
           where TCreateConsumer : class, IConsumer<CreateHolidayCalendarPlaceholderEto>
           where TUpdateConsumer : class, IConsumer<UpdateHolidayCalendarPlaceholderEto>
        {
            context.Services.AddMassTransit<IHolidayCalendarPlaceholderRMQBus>(x =>
            {
                //register the create and update consumers:
                x.AddConsumer<TCreateConsumer>();
                x.AddConsumer<TUpdateConsumer>();

                // This context is MassTransit's registration context and shadows the ABP context
                // parameter. ConfigureConsumer needs it to resolve consumers from the container.
                x.UsingRabbitMq((context, busCfg) =>
                {
                    busCfg.Host(rabbitMqHost);

                    busCfg.Message<CreateHolidayCalendarPlaceholderEto>(m => { m.SetEntityName(createEntityName); });
                    busCfg.Message<UpdateHolidayCalendarPlaceholderEto>(m => { m.SetEntityName(updateEntityName); });

                    //define explicit endpoints for our consumers (needs masstransit & system namespace): 
                    busCfg.ReceiveEndpoint(createEndpoint, ep =>
                    {
                        ep.Durable = true; //specify the queue as durable!
                        // RabbitMQ lazy queues keep their messages on disk rather than in memory.
                        ep.Lazy = true; //specify the queue as lazy!
                        // Each message gets its own consumer, resolved from a new scope.
                        ep.ConfigureConsumer<TCreateConsumer>(context);
                    });

                    busCfg.ReceiveEndpoint(updateEndpoint, ep =>
                    {
                        ep.Durable = true; //specify the queue as durable!
                        ep.Lazy = true; //specify the queue as lazy!
                        ep.ConfigureConsumer<TUpdateConsumer>(context);
                    });
                });
            });
        }

    }
}
