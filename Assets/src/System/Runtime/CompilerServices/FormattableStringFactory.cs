/*
 * Builds FormattableString instances from a format string and an argument array. Create rejects
 * null inputs, then wraps both in a private sealed subclass that formats on demand through
 * string.Format.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Factory for creating instances of <see cref="FormattableString"/>.
    /// </summary>
    public static class FormattableStringFactory
    {
        /// <summary>
        /// Create a <see cref="FormattableString"/> from a composite format string with object arguments.
        /// </summary>
        public static FormattableString Create(string format, params object[] arguments)
        {
            // A null format or a null arguments array throws ArgumentNullException naming that
            // parameter; an empty array is allowed.
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }

            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            return new ConcreteFormattableString(format, arguments);
        }

        private sealed class ConcreteFormattableString : FormattableString
        {
            private readonly string _format;
            private readonly object[] _arguments;

            internal ConcreteFormattableString(string format, object[] arguments)
            {
                _format = format;
                // Keeps the caller's array itself, not a copy, so later changes to it show up in
                // GetArguments and in the formatted output.
                _arguments = arguments;
            }

            public override string Format
            {
                get { return _format; }
            }

            public override object[] GetArguments()
            {
                return _arguments;
            }

            public override int ArgumentCount
            {
                get { return _arguments.Length; }
            }

            public override object GetArgument(int index)
            {
                // An index outside 0 to ArgumentCount-1 throws IndexOutOfRangeException from the
                // array access.
                return _arguments[index];
            }

            public override string ToString(IFormatProvider formatProvider)
            {
                return string.Format(formatProvider, _format, _arguments);
            }
        }
    }
}
