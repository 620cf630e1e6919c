using MassTransit;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Consumers
{
    public partial class UpdateHolidayCalendarPlaceholderConsumer : IConsumer<UpdateHolidayCalendarPlaceholderEto>
    {
    }
}
