using System.Threading.Tasks;
using MassTransit;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.AppService;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging.Shared;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging
{
    /// <summary>
    /// The placeholder application service.
    /// </summary>
    public class HolidayCalendarPlaceholderEventPublisherAppService : BaseHolidayCalendarPlaceholderAppService, IHolidayCalendarPlaceholderEventPublisherAppService
    {
        /// <summary>
        /// The bus control instance.
        /// </summary>
        private readonly IHolidayCalendarPlaceholderRMQBus _busControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="HolidayCalendarPlaceholderEventPublisherAppService"/> class.
        /// </summary>
        /// <param name="bus">The bus control instance.</param>
        public HolidayCalendarPlaceholderEventPublisherAppService(IHolidayCalendarPlaceholderRMQBus bus)
        {
            _busControl = bus;
        }

        /// <summary>
        /// The method to publish create placeholder on message broker.
        /// </summary>
        /// <param name="createHolidayCalendarPlaceholderEto">The create placeholder object.</param>
        /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
        public async Task PublishCreatedHolidayCalendarPlh(CreateHolidayCalendarPlaceholderEto createHolidayCalendarPlaceholderEto)
        {
            // The anonymous object is turned into a CreateHolidayCalendarPlaceholderEto by
            // matching property names. Only HolidayCalendarPlaceholder is carried, so a property
            // added to the message type stays unset until it is added here too.
            await _busControl.Publish<CreateHolidayCalendarPlaceholderEto>(new { createHolidayCalendarPlaceholderEto.HolidayCalendarPlaceholder });
        }

        /// <summary>
        /// The method to publish update placeholder on message broker.
        /// </summary>
        /// <param name="updateHolidayCalendarPlaceholderEto">The update placeholder object.</param>
        /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
        public async Task PublishUpdatedHolidayCalendarPlh(UpdateHolidayCalendarPlaceholderEto updateHolidayCalendarPlaceholderEto)
        {
            // As with the create message, only HolidayCalendarPlaceholder is copied into the
            // UpdateHolidayCalendarPlaceholderEto. Any new message property must be listed here as
            // well.
            await _busControl.Publish<UpdateHolidayCalendarPlaceholderEto>(new { updateHolidayCalendarPlaceholderEto.HolidayCalendarPlaceholder });
        }
    }
}
