// Stand-in for the ABP modules that src/ depends on (Volo.Abp.Ddd.*, .Authorization, .AutoMapper,
// .Autofac, .MongoDB, .Validation are not served here). Plain modules on the real Volo.Abp.Core.
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using Volo.Abp.Modularity;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationContractsModule : AbpModule { }

    [DependsOn(typeof(AbpDddApplicationContractsModule), typeof(Domain.AbpDddDomainModule))]
    public class AbpDddApplicationModule : AbpModule { }
}

namespace Volo.Abp.Domain
{
    public class AbpDddDomainModule : AbpModule { }
}

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationModule : AbpModule { }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperModule : AbpModule { }
}

namespace Volo.Abp.Autofac
{
    public class AbpAutofacModule : AbpModule { }
}

namespace Volo.Abp.Validation
{
    public class AbpValidationModule : AbpModule { }
}

namespace Volo.Abp.MongoDB
{
    public class AbpMongoDbModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // MongoDB.Driver 3 writes no Guid until a representation is chosen.
            BsonSerializer.TryRegisterSerializer(new GuidSerializer(GuidRepresentation.Standard));
        }
    }
}
