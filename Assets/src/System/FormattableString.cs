using System.Globalization;

namespace System
{
    /// <summary>
    /// A composite format string along with the arguments to be formatted. An instance of
    /// this type may result from the use of the C# language feature described at
    /// <see href="https://github.com/dotnet/roslyn/blob/main/docs/features/interpolated-strings.md"/>.
    /// However, an instance of this type may also be created via the factory method <see cref="FormattableStringFactory.Create"/> .
    /// </summary>
    public abstract class FormattableString : IFormattable
    {
        /// <summary>
        /// The composite format string.
        /// </summary>
        public abstract string Format { get; }

        /// <summary>
        /// Returns an <see cref="object"/> array that contains zero or more objects to format. Clients should not
        /// mutate the contents of the array.
        /// </summary>
        public abstract object[] GetArguments();

        /// <summary>
        /// The number of arguments to be formatted.
        /// </summary>
        public abstract int ArgumentCount { get; }

        /// <summary>
        /// Returns one argument to be formatted from <see cref="GetArguments"/>.
        /// </summary>
        public abstract object GetArgument(int index);

        /// <summary>
        /// Format to a string using the given culture. The current culture is used when <paramref name="formatProvider"/> is null.
        /// </summary>
        public abstract string ToString(IFormatProvider formatProvider);

        /// <summary>
        /// The format argument is ignored; only the provider is used.
        /// </summary>
        string IFormattable.ToString(string ignored, IFormatProvider formatProvider)
        {
            return ToString(formatProvider);
        }

        /// <summary>
        /// Format the given <see cref="FormattableString"/> using the <see cref="CultureInfo.InvariantCulture"/>.
        /// </summary>
        public static string Invariant(FormattableString formattable)
        {
            if (formattable == null)
            {
                throw new ArgumentNullException("formattable");
            }

            // Formats the same way in every culture, so the text does not depend on the device's
            // locale.
            return formattable.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Format the <see cref="FormattableString"/> using the <see cref="CultureInfo.CurrentCulture"/>.
        /// </summary>
        public override string ToString()
        {
            // Follows the current culture, so numbers and dates can come out differently on each
            // device.
            return ToString(CultureInfo.CurrentCulture);
        }
    }
}
