/*
 * Validates account input with static checks that return an enum result instead of throwing. An
 * email needs text on both sides of its first '@'. An activation code must be exactly six digits.
 * A password must reach a caller-given length and mix at least two character groups, which
 * IncreaseCount tallies.
 */
using System.Linq;

namespace BRINENOR.Common.Models.Tools
{
    public enum PasswordValidationResult
    {
        Valid,
        TooShort,
        NotEnoughGroups
    }

    public enum EmailValidationResult
    {
        Valid,
        Empty,
        MissingAtSymbol,
        MissingLocalPart,
        MissingDomain
    }

    public enum ActivationCodeValidationResult
    {
        Valid,
        InvalidLength,
        NotNumeric
    }

    public static class AccountValidator
    {
        public const int ActivationCodeLength = 6;
        public static EmailValidationResult IsEmailValid(string emailAddress)
        {
            if (string.IsNullOrEmpty(emailAddress))
                return EmailValidationResult.Empty;

            // Only the first '@' is used: "a@b" gives Valid, "@b" gives MissingLocalPart, and "a@"
            // gives MissingDomain.
            var atIndex = emailAddress.IndexOf('@');
            if (atIndex == -1)
                return EmailValidationResult.MissingAtSymbol;

            if(atIndex ==0)
                return EmailValidationResult.MissingLocalPart;

            if (atIndex == emailAddress.Length - 1)
                return EmailValidationResult.MissingDomain;

            return EmailValidationResult.Valid;
        }

        public static ActivationCodeValidationResult IsActivationCodeValid(string activationCode)
        {
            // Null, empty and wrong-length input all give InvalidLength; "12a456" passes this
            // check and then fails as NotNumeric.
            if (string.IsNullOrEmpty(activationCode) || activationCode.Length != ActivationCodeLength)
                return ActivationCodeValidationResult.InvalidLength;

            return activationCode.Any(c => !char.IsDigit(c)) ? ActivationCodeValidationResult.NotNumeric : ActivationCodeValidationResult.Valid;
        }

        public static PasswordValidationResult IsPasswordValid(string password, int minimumLength)
        {
            // A null or empty password counts as TooShort even when minimumLength is zero.
            if (string.IsNullOrEmpty(password) || password.Length < minimumLength)
                return PasswordValidationResult.TooShort;


            var noOfDigits = 0;
            var noOfUpperCases = 0;
            var noOfLowerCases = 0;
            var noOfSpecial = 0;
            var noOfGroups = 0;

            // Each character lands in exactly one group: digit, upper-case letter, any other
            // letter (counted as lower case), or anything else (counted as special).
            foreach (var c in password)
            {
                if(char.IsDigit(c))
                {
                    noOfDigits = IncreaseCount(noOfDigits, ref noOfGroups);
                }
                else if(char.IsLetter(c))
                {
                    if (char.IsUpper(c))
                    {
                        noOfUpperCases = IncreaseCount(noOfUpperCases, ref noOfGroups);
                    }
                    else
                    {
                        noOfLowerCases = IncreaseCount(noOfLowerCases, ref noOfGroups);
                    }
                }
                else
                {
                    noOfSpecial = IncreaseCount(noOfSpecial, ref noOfGroups);
                }

                // Returns as soon as a second group appears; for example, "aB" is Valid at its
                // second character.
                if (noOfGroups > 1)
                    return PasswordValidationResult.Valid;
            }

            return PasswordValidationResult.NotEnoughGroups;
        }

        /// <summary>
        /// Raises noofGroups only when a count moves from zero to one, so each group adds to the
        /// total once. For example, value 0 returns 1 and adds a group, while value 3 returns 4 and
        /// leaves the total alone.
        /// </summary>
        private static int IncreaseCount(int value, ref int noofGroups)
        {
            if (value == 0)
            {
                noofGroups++;
            }

            return ++value;
        }

        /// <summary>
        /// A mutable static field, unlike the const ActivationCodeLength, so its value can change
        /// at run time.
        /// </summary>
        public static int ResetCodeLength = 6;
    }
}
