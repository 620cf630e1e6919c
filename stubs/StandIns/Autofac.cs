// Stand-in for Volo.Abp.Autofac (not served here): UseAutofac makes Autofac the container and
// injects the LazyServiceProvider property of the ABP base classes on every activation.
using Autofac;
using Autofac.Core.Resolving.Pipeline;
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp
{
    public static class AbpAutofacAbpApplicationCreationOptionsExtensions
    {
        public static void UseAutofac(this AbpApplicationCreationOptions options)
        {
            options.Services.AddSingleton<IServiceProviderFactory<ContainerBuilder>>(new AutofacServiceProviderFactory(builder =>
                builder.ComponentRegistryBuilder.Registered += (_, registered) =>
                    registered.ComponentRegistration.PipelineBuilding += (_, pipeline) =>
                        pipeline.Use(PipelinePhase.Activation, MiddlewareInsertionMode.EndOfPhase, (context, next) =>
                        {
                            next(context);
                            var property = context.Instance?.GetType().GetProperty("LazyServiceProvider");
                            if (property?.PropertyType == typeof(IAbpLazyServiceProvider) && property.GetValue(context.Instance) == null)
                            {
                                // Only LazyServiceProvider is injected, and only while it is still
                                // null, whereas ABP's Autofac integration injects public settable
                                // service properties.
                                property.SetValue(context.Instance, context.Resolve<IAbpLazyServiceProvider>());
                            }
                        })));
        }
    }
}
