/*
 * Saves a holiday calendar template through IHolidayCalendarPlaceholderAppService, sends it to the
 * message broker as a create or update event, and only then sets its published flag. Both methods
 * follow the same sequence: reject null input, store, publish the stored DTO, then mark it
 * published by its Id. If the store returns null, a BusinessException is thrown and nothing is
 * published. Because marking comes after the publish call, an exception while publishing also
 * skips the marking step.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.AppService;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendarPlaceholderPublisher;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.HolidayCalendars;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Messaging;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.AppService.HolidayCalendarPlaceholderPublisher
{
    public partial class HolidayCalendarPlaceholderPublisherAppService : BaseHolidayCalendarPlaceholderAppService, IHolidayCalendarPlaceholderPublisherAppService
    {
        private readonly IHolidayCalendarPlaceholderAppService _appService;
        private readonly IHolidayCalendarPlaceholderEventPublisherAppService _holidayCalendarPlaceholderEventPublisherAppService;

        public HolidayCalendarPlaceholderPublisherAppService(IHolidayCalendarPlaceholderAppService appService,
            IHolidayCalendarPlaceholderEventPublisherAppService holidayCalendarPlaceholderEventPublisherAppService)
        {
            _appService = appService;
            _holidayCalendarPlaceholderEventPublisherAppService = holidayCalendarPlaceholderEventPublisherAppService;
        }

        public async Task CreateHolidayCalendarPlaceholderAndPublish(HolidayCalendarPlaceholderDto input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // CreateAsync returns the stored copy, so the event carries the values and Id as saved
            // rather than the caller's DTO as passed in.
            var holidaycalendar = await _appService.CreateAsync(input);

            if (holidaycalendar != null)
            {
                await _holidayCalendarPlaceholderEventPublisherAppService.PublishCreatedHolidayCalendarPlh(new CreateHolidayCalendarPlaceholderEto
                {
                    HolidayCalendarPlaceholder = holidaycalendar
                });


                // The Id comes from the stored copy. With the service shown here, CreateAsync does
                // not pass the input Id on to the manager.
                await _appService.UpdateCalendarAsPublishedAsync(holidaycalendar.Id);
            }

            else
            {
                // The exception is built with no code or message, so callers learn only that the
                // store returned null.
                throw new BusinessException();
            }

        }

        /// <summary>
        /// Update-then-publish, in the same order as create: replace the stored template, publish
        /// the event, then mark as published.
        /// </summary>
        public async Task UpdateHolidayCalendarPlaceholderAndPublish(HolidayCalendarPlaceholderDto input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            var holidaycalendar = await _appService.UpdateAsync(input);

            if (holidaycalendar != null)
            {
                await _holidayCalendarPlaceholderEventPublisherAppService.PublishUpdatedHolidayCalendarPlh(new UpdateHolidayCalendarPlaceholderEto
                {
                    HolidayCalendarPlaceholder = holidaycalendar
                });

                await _appService.UpdateCalendarAsPublishedAsync(holidaycalendar.Id);
            }

            else
            {
                throw new BusinessException();
            }

        }

    }
}
