/*
 * Extension method that adds MongoDB serialization conventions when the context builds its model.
 */
using MongoDB.Bson.Serialization.Conventions;
using Volo.Abp;
using Volo.Abp.MongoDB;

namespace ZENVELIX.Common.Placeholders.HolidayCalendar.MongoDB.DbContext;

public static class ZWMongoDbContextExtensions
{
    public static void Configure(
        this IMongoModelBuilder builder)
    {
        Check.NotNull(builder, nameof(builder));

        var conventionPack = new ConventionPack { new IgnoreIfNullConvention(true) };
        // The registration is global: type => true applies it to every class mapped afterwards, so
        // null properties are left out of stored documents of all types, not just this context's.
        ConventionRegistry.Register("Ignore null values", conventionPack, type => true);
    }
}
