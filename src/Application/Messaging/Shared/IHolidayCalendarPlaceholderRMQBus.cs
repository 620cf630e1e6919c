using MassTransit;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Shared
{
    /// <summary>
    /// The RabbitMQ bus that carries templates between services, beside the host's own IBus.
    /// </summary>
    public interface IHolidayCalendarPlaceholderRMQBus : IBus
    {
    }
}
