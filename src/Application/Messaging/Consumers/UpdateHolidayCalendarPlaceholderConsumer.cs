using System.Threading.Tasks;
using MassTransit;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Consumers
{
    public partial class UpdateHolidayCalendarPlaceholderConsumer : IConsumer<UpdateHolidayCalendarPlaceholderEto>
    {
        private readonly IBus _localBus;

        public UpdateHolidayCalendarPlaceholderConsumer(IBus localBus)
        {
            _localBus = localBus;
        }

        /// <summary>
        /// Raises the local event with the received DTO. Nothing is stored: the subscriber's copy
        /// has its own id, so the sender's id would match nothing here.
        /// </summary>
        public async Task Consume(ConsumeContext<UpdateHolidayCalendarPlaceholderEto> context)
        {
            await _localBus.Publish(new HolidayCalendarPlaceholderUpdateSubscribedEvent()
            {
                HolidayCalendarPlaceholder = context.Message.HolidayCalendarPlaceholder
            });
        }
    }
}
