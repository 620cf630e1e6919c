/*
 * Base class for this library's application services that makes ObjectMapper use the AutoMapper
 * configuration registered by HolidayCalendarPlaceholderLibApplicationModule.
 */
using Volo.Abp.Application.Services;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.AppService
{
    public class BaseHolidayCalendarPlaceholderAppService : ApplicationService
    {
        public BaseHolidayCalendarPlaceholderAppService()
        {
            ObjectMapperContext = typeof(HolidayCalendarPlaceholderLibApplicationModule);
        }
    }
}
