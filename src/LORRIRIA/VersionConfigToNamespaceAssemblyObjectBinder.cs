/*
 * Reads and writes the type names in serialized data so that a file stays readable whichever build
 * of the program wrote it. Assembly names are reduced to their simple name in both directions, so
 * version, culture and key are never written and never matched. BindToType first resolves a name,
 * then passes the type to IsWritten. IsWritten walks arrays and generic arguments before testing
 * the type itself, and any type that fails ends the whole read with a SerializationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// Binds the types of serialized data to the types of this program, whatever version of it wrote them.
    /// Of the framework's types only the plain values and collections that the program writes are bound,
    /// so that a file made elsewhere can create no other object.
    /// </summary>
    public sealed class VersionConfigToNamespaceAssemblyObjectBinder : SerializationBinder
    {
        /// <summary>
        /// The program's own assemblies: any type defined in one of these is accepted whatever its
        /// namespace.
        /// </summary>
        private static readonly Assembly[] ProgramAssemblies = { typeof(VersionConfigToNamespaceAssemblyObjectBinder).Assembly, typeof(VelleNix.Device).Assembly, typeof(MTCommon.NotifyPropertyChangedBase).Assembly };

        /// <summary>
        /// Open generic definitions are listed here because IsWritten compares the generic
        /// definition, so Nullable&lt;&gt; admits Nullable&lt;Guid&gt; once Guid itself passes.
        /// </summary>
        private static readonly HashSet<Type> PlainDataTypes = new HashSet<Type> { typeof(object), typeof(string), typeof(decimal), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(Guid), typeof(Version), typeof(Nullable<>), typeof(Tuple<,>), typeof(TimeZoneInfo), typeof(System.Windows.Point), typeof(System.Windows.Rect) };

        /// <summary>
        /// Compared with the type's namespace exactly, so a type in a nested namespace such as
        /// System.Collections.Concurrent is not admitted by this list.
        /// </summary>
        private static readonly string[] CollectionNamespaces = { "System.Collections", "System.Collections.Generic", "System.Collections.ObjectModel" };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Loading by the simple name lets a stream written by another build resolve. If that
            // fails, every loaded assembly is searched for the bare type name and the first match
            // wins.
            Type type = Type.GetType(typeName + ", " + new AssemblyName(assemblyName).Name, false)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
            // An unknown type and a type outside the accepted set both end deserialization here;
            // nothing is created for them.
            if (type == null || !IsWritten(type))
                throw new SerializationException(ExceptionsRes.UnrecognizedFileFormat);
            return type;
        }

        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // Only the simple name is written, which is what BindToType reduces incoming names to,
            // so written and read names agree.
            assemblyName = serializedType.Assembly.GetName().Name;
            typeName = serializedType.FullName;
        }

        private static bool IsWritten(Type type)
        {
            // Arrays are judged by their element type; int[][] recurses twice and is accepted
            // because int is primitive.
            if (type.IsArray)
                return IsWritten(type.GetElementType());
            // Every generic argument must pass on its own. List<StringBuilder> is refused even
            // though List<> sits in an accepted namespace.
            if (type.IsGenericType && !type.GetGenericArguments().All(IsWritten))
                return false;
            Type definition = type.IsGenericType ? type.GetGenericTypeDefinition() : type;
            // The DeclaringType test admits types nested in TimeZoneInfo, which a serialized
            // TimeZoneInfo carries along with it.
            return ProgramAssemblies.Contains(type.Assembly) || type.IsPrimitive || type.IsEnum || PlainDataTypes.Contains(definition)
                || type.DeclaringType == typeof(TimeZoneInfo) || CollectionNamespaces.Contains(type.Namespace);
        }
    }
}
