// Stand-in for the ABP options that src/ configures (Volo.Abp.Uow, .Localization, .Validation,
// .VirtualFileSystem are not served here). Each holds what is set on it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Volo.Abp.Uow
{
    public enum UnitOfWorkTransactionBehavior { Auto, Enabled, Disabled }

    public class AbpUnitOfWorkDefaultOptions
    {
        public UnitOfWorkTransactionBehavior TransactionBehavior { get; set; }
    }
}

namespace Volo.Abp.Localization
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LocalizationResourceNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    /// <summary>
    /// Resources here carry only a type, a default culture and base types, without the text
    /// contributors that ABP's resources take.
    /// </summary>
    public class LocalizationResource(Type resourceType, string defaultCultureName)
    {
        public Type ResourceType { get; } = resourceType;
        public string DefaultCultureName { get; } = defaultCultureName;
        public List<Type> BaseResourceTypes { get; } = new();

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        public LocalizationResource Add<TResource>(string defaultCultureName)
        {
            var resource = new LocalizationResource(typeof(TResource), defaultCultureName);
            Add(typeof(TResource), resource);
            return resource;
        }
    }

    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }
}

namespace Volo.Abp.Localization.ExceptionHandling
{
    public class AbpExceptionLocalizationOptions
    {
        public Dictionary<string, Type> ErrorCodeNamespaceMappings { get; } = new();

        public void MapCodeNamespace(string errorCodeNamespace, Type type)
        {
            ErrorCodeNamespaceMappings[errorCodeNamespace] = type;
        }
    }
}

namespace Volo.Abp.Validation.Localization
{
    [Volo.Abp.Localization.LocalizationResourceName("AbpValidation")]
    public class AbpValidationResource { }
}

namespace Volo.Abp.VirtualFileSystem
{
    public class VirtualFileSetList : List<Assembly>
    {
        /// <summary>
        /// Records only the assembly, whereas ABP's AddEmbedded also takes a base namespace and
        /// folder and registers the embedded files.
        /// </summary>
        public void AddEmbedded<T>() => Add(typeof(T).Assembly);
    }

    public class AbpVirtualFileSystemOptions
    {
        public VirtualFileSetList FileSets { get; } = new();
    }
}
