using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging
{
    /// <summary>
    /// The interface to publish placholder events on the message broker.
    /// </summary>
    public interface IHolidayCalendarPlaceholderEventPublisherAppService : IApplicationService
    {
        /// <summary>
        /// The method to publish create placeholder on message broker.
        /// </summary>
        /// <param name="createHolidayCalendarPlaceholderEto">The create placeholder object.</param>
        /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
        Task PublishCreatedHolidayCalendarPlh(CreateHolidayCalendarPlaceholderEto createHolidayCalendarPlaceholderEto);

        /// <summary>
        /// The method to publish update placeholder on message broker.
        /// </summary>
        /// <param name="updateHolidayCalendarPlaceholderEto">The update placeholder object.</param>
        /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
        Task PublishUpdatedHolidayCalendarPlh(UpdateHolidayCalendarPlaceholderEto updateHolidayCalendarPlaceholderEto);
    }
}
