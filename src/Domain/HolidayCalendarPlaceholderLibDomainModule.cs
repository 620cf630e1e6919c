/*
 * Domain-layer module whose only job is to pull in ABP's DDD domain module; it registers nothing
 * itself.
 */
using Volo.Abp.Modularity;
using Volo.Abp.Domain;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Domain;

[DependsOn(
    typeof(AbpDddDomainModule)
    )]
public class HolidayCalendarPlaceholderLibDomainModule : AbpModule
{
}
