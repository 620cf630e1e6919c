/*
 * Handles create messages from the broker by storing a copy of the received template through the
 * local application service. It then raises HolidayCalendarPlaceholderCreateSubscribedEvent on the
 * local bus.
 */
using System;
using System.Threading.Tasks;
using MassTransit;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Consumers
{
    public class CreateHolidayCalendarPlaceholderConsumer : IConsumer<CreateHolidayCalendarPlaceholderEto>
    {
        private readonly IBus _localBus;
        private readonly IHolidayCalendarPlaceholderAppService _appService;

        public CreateHolidayCalendarPlaceholderConsumer(IBus localBus, IHolidayCalendarPlaceholderAppService appService)
        {
            _localBus = localBus;
            _appService = appService;
        }

        public async Task Consume(ConsumeContext<CreateHolidayCalendarPlaceholderEto> context)
        {
            var dto = context.Message.HolidayCalendarPlaceholder;

            // The stored result is discarded, so the local event's DTO keeps the sender's Id
            // rather than one taken from the stored copy. If CreateAsync throws, no local event is
            // raised.
            _ = await _appService.CreateAsync(dto);

            await _localBus.Publish(new HolidayCalendarPlaceholderCreateSubscribedEvent()
            {
                HolidayCalendarPlaceholder = dto
            });
        }
    }
}
