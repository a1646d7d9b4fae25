/*
 * Tests the static checks of AccountValidator with fixed inputs. Each case pairs an input with the
 * result enum value it must produce, covering e-mail addresses, six-digit activation codes and
 * passwords with a minimum length of 6.
 */
using BRINENOR.Common.Models.Tools;
using Xunit;

namespace BRINENOR.Tests.Models
{
    public class AccountValidatorTests
    {
        /// <summary>
        /// Null and empty both map to Empty. When an @ is present, the side that is missing decides
        /// between MissingLocalPart and MissingDomain.
        /// </summary>
        [Theory]
        [InlineData("name@host", EmailValidationResult.Valid)]
        [InlineData("", EmailValidationResult.Empty)]
        [InlineData(null, EmailValidationResult.Empty)]
        [InlineData("namehost", EmailValidationResult.MissingAtSymbol)]
        [InlineData("@host", EmailValidationResult.MissingLocalPart)]
        [InlineData("name@", EmailValidationResult.MissingDomain)]
        public void Email(string address, EmailValidationResult expected)
        {
            Assert.Equal(expected, AccountValidator.IsEmailValid(address));
        }

        /// <summary>
        /// Null is reported as InvalidLength rather than as a separate empty result. A
        /// six-character code containing a letter fails as NotNumeric.
        /// </summary>
        [Theory]
        [InlineData("123456", ActivationCodeValidationResult.Valid)]
        [InlineData("12345", ActivationCodeValidationResult.InvalidLength)]
        [InlineData(null, ActivationCodeValidationResult.InvalidLength)]
        [InlineData("12a456", ActivationCodeValidationResult.NotNumeric)]
        public void ActivationCode(string code, ActivationCodeValidationResult expected)
        {
            Assert.Equal(expected, AccountValidator.IsActivationCodeValid(code));
        }

        [Theory]
        [InlineData("abcdef1", PasswordValidationResult.Valid)]
        [InlineData("Abcdefg", PasswordValidationResult.Valid)]
        [InlineData("abcdef!", PasswordValidationResult.Valid)]
        [InlineData("abc1", PasswordValidationResult.TooShort)]
        [InlineData("", PasswordValidationResult.TooShort)]
        [InlineData("abcdefgh", PasswordValidationResult.NotEnoughGroups)]
        [InlineData("12345678", PasswordValidationResult.NotEnoughGroups)]
        public void Password(string password, PasswordValidationResult expected)
        {
            // With a minimum of 6, each passing case mixes lowercase letters with a digit, a
            // capital or a symbol. Eight characters of a single kind give NotEnoughGroups.
            Assert.Equal(expected, AccountValidator.IsPasswordValid(password, 6));
        }
    }
}
