/*
 * Defines a cancellation exception with an optional code, and an invalid-data exception whose
 * static helper converts an object to a target type and turns any failure into that exception.
 */
using System;

namespace Talnelia.Util.Exceptions
{
    [Serializable]
    class UserCanceledException : Exception
    {
        public UserCanceledException() : base("User has canceled the operation.") { }
        /// <summary>
        /// Chains to the parameterless constructor so the fixed cancel message is kept.
        /// </summary>
        public UserCanceledException(int cancelCode) : this() { CancelCode = cancelCode; }
        public int CancelCode { get; }
    }

    [Serializable]
    class InvalidDataException : Exception
    {
        public InvalidDataException(string message) : base($@"{nameof(InvalidDataException)}!!{Environment.NewLine}{message}") { }

        public static T ParseValue<T>(object data, string parameterName)
        {
            // Null becomes an empty string, which the whitespace check below rejects.
            data = data ?? "";
            try
            {
                var value = data.ToString();
                if (string.IsNullOrWhiteSpace(value))
                    throw new Exception();
                var parameterType = typeof(T);
                // Parse results are discarded; these calls only throw on bad text, such as "12a"
                // for int, before conversion.
                if (parameterType.Equals(typeof(int))) int.Parse(value);
                else if (parameterType.Equals(typeof(long))) long.Parse(value);
                else if (parameterType.Equals(typeof(short))) short.Parse(value);
                else if (parameterType.Equals(typeof(decimal))) decimal.Parse(value);
                else if (parameterType.Equals(typeof(double))) double.Parse(value);
                else if (parameterType.Equals(typeof(float))) float.Parse(value);
                else if (parameterType.Equals(typeof(bool))) bool.Parse(value);

                // Converts the original object, not its string form.
                return (T)Convert.ChangeType(data, parameterType);
            }
            catch (Exception)
            {
                // Any failure is reported with just the parameter name; the inner exception is
                // dropped.
                throw new InvalidDataException(parameterName);
            }
        }
    }
}
