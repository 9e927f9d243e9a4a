/*
 * XAML markup extension that supplies every value of an enum type, for example as an items source.
 */
using System;
using System.Windows.Markup;
using LORRIRIA.Properties;

namespace LORRIRIA 
{
    [MarkupExtensionReturnType(typeof(object[]))]
    public class EnumValuesExtension : MarkupExtension
    {
        private Type enumType;

        /// <summary>
        /// ConstructorArgument lets XAML pass the type positionally to the extension.
        /// </summary>
        [ConstructorArgument("enumType")]
        public Type EnumType
        {
            get { return enumType; }
            set { enumType = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (EnumType == null)
            {
                // Throws ArgumentException when no type was given.
                throw new ArgumentException(ExceptionsRes.TheEnumTypeIsNotSet);
            }
            return Enum.GetValues(EnumType);
        }
    }
}
