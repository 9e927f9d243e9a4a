using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace LORRIRIA
{
    /// <summary>
    /// Binds the types of serialized data to the types of this program, whatever version of it wrote them.
    /// </summary>
    public sealed class VersionConfigToNamespaceAssemblyObjectBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            return Type.GetType(typeName + ", " + new AssemblyName(assemblyName).Name, false)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
        }

        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = serializedType.Assembly.GetName().Name;
            typeName = serializedType.FullName;
        }
    }
}
