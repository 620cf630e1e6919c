/*
 * Top module that wires the library together: Autofac as the DI container, plus the application
 * and MongoDB layers.
 */
using Autofac.Core;
using Volo.Abp.Autofac;
using Volo.Abp.Modularity;
using Volo.Abp.Uow;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Application;
using ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar;

[DependsOn(
    typeof(AbpAutofacModule),
    typeof(HolidayCalendarPlaceholderLibApplicationModule),
    typeof(HolidayCalendarPlaceholderLibMongoDbModule)
    )]
public class HolidayCalendarPlaceholderLibHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpUnitOfWorkDefaultOptions>(options =>
        {
            // Units of work run without database transactions by default, so each write stands on
            // its own and is not rolled back if a later step fails.
            options.TransactionBehavior = UnitOfWorkTransactionBehavior.Disabled;
        });
    }
}
