/*
 * Empty marker type naming the HolidayCalendarPlaceholderLib localization resource.
 */
using Volo.Abp.Localization;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.Shared.Localization;

[LocalizationResourceName("HolidayCalendarPlaceholderLib")]
public class HolidayCalendarPlaceholderLibResource
{
    
}
