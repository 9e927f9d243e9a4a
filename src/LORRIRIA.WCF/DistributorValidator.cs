/*
 * Checks a supplied username and password against the configured interop credentials, throwing
 * UnauthorizedAccessException when either is missing or wrong; returning normally means the pair
 * is accepted.
 */
using LORRIRIA.Properties;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Selectors;

namespace LORRIRIA.WCF
{
    /// <summary>
    /// The WCF Distributor Validator to help distributors authenticate connections.
    /// </summary>
    public class DistributorValidator : UserNamePasswordValidator
    {
        /// <summary>
        /// Overridden Validate method.
        /// </summary>
        /// <param name="userName">The username provided.</param>
        /// <param name="password">The password provided.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentException.#ctor(System.String,System.String)", Justification = "Used for logging.")]
        public override void Validate(string userName, string password)
        {
            // A null or empty value on either side is rejected here, so the later comparison
            // always sees two non-empty strings.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                throw new UnauthorizedAccessException(SecurityRes.BothUsernameAndPasswordRequired);
            }

            string pw = Settings.Default.InteropPassword;
            if (string.IsNullOrEmpty(pw))
            {
                // Because the supplied password is never empty by this point, an unset stored
                // password means no password can match.
                pw = string.Empty;
            }
            else
            {
                pw = pw.Decrypt();
            }

            // C# string inequality is ordinal and case-sensitive, and both the username and the
            // password must match.
            if (userName != Settings.Default.InteropUserName || password != pw)
            {
                throw new UnauthorizedAccessException(string.Format(System.Globalization.CultureInfo.InvariantCulture, WCFRes.WrongCredentials));
            }
        }
    }
}
