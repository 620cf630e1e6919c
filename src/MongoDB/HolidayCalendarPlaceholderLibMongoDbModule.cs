/*
 * Infrastructure module that registers ZWMongoDbContext with ABP and depends on the domain module
 * for its entity types.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.MongoDB;
using ZENVELIX.Common.Placeholders.HolidayCalendar.Domain;
using ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB.DbContext;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB;

[DependsOn(
    typeof(AbpMongoDbModule),
    typeof(HolidayCalendarPlaceholderLibDomainModule)
    )]
public class HolidayCalendarPlaceholderLibMongoDbModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddMongoDbContext<ZWMongoDbContext>(options =>
        {
            // includeAllEntities creates default repositories for every entity in the context, not
            // only aggregate roots.
            options.AddDefaultRepositories(includeAllEntities: true);
        });
    }
}
