// Stand-in for the maker's MTCommon library: a description attribute read from a resource class.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace MTCommon
{
    /// <summary>
    /// A description whose text is the named resource of the given resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        private readonly string _resourceName;
        private readonly Type _resourceType;

        public LocalizableDescriptionAttribute(string resourceName, Type resourceType)
        {
            _resourceName = resourceName;
            _resourceType = resourceType;
        }

        public override string Description
        {
            get
            {
                const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo property = _resourceType.GetProperty(_resourceName, flags);
                if (property != null)
                    return property.GetValue(null, null) as string ?? _resourceName;
                var manager = _resourceType.GetProperty("ResourceManager", flags)?.GetValue(null, null) as ResourceManager;
                return manager?.GetString(_resourceName) ?? _resourceName;
            }
        }
    }
}
