/*
 * ABP module for the library's contracts layer. DependsOn makes ABP load the shared domain, DDD
 * application contracts and authorization modules before this one.
 */
using Volo.Abp.Authorization;
using Volo.Abp.Modularity;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain.Shared;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.Application.Contracts
{
    [DependsOn(
    typeof(HolidayCalendarPlaceholderLibDomainSharedModule),
    typeof(Volo.Abp.Application.AbpDddApplicationContractsModule),
    typeof(AbpAuthorizationModule)
    )]
    public class HolidayCalendarPlaceholderLibApplicationContractsModule : AbpModule

    {
    }
}
