/*
 * Validates a bonus link string. After newlines are stripped, the link must be non-empty, must
 * contain the expected host text in any letter case, and must contain a GUID-shaped token.
 */
using System.Text.RegularExpressions;
using FluentValidation;

namespace Plugin.ObneDex.App.Validators
{
    public class BonusLinkValidator : AbstractValidator<string>
    {
        public BonusLinkValidator()
        {
            RuleFor(item => item)
                .NotNull()
                .NotEmpty()
                .Must(BeAValidHost)
                .Must(BeAValidGuid);
        }

        /// <summary>
        /// Because this method is declared with new, it hides the base method and only runs when
        /// called through a BonusLinkValidator reference.
        /// </summary>
        public new FluentValidation.Results.ValidationResult Validate(string context)
        {
            // Null becomes empty so the rules report a failure instead of throwing in ToLower;
            // only "\n" is removed, so "\r" remains.
            context = context ?? string.Empty;
            context = context.Replace("\n", "");
            return base.Validate(context);
        }

        private bool BeAValidHost(string link)
        {
            return link.ToLower().Contains("loyalty.example".ToLower());
        }

        private bool BeAValidGuid(string link)
        {
            // Matches 8-4-4-4-12 groups of lowercase letters or digits anywhere in the link, so
            // letters beyond a–f also pass.
            string pattern = "([a-z0-9]{8}-([a-z0-9]{4}-){3}[a-z0-9]{12})";
            return Regex.IsMatch(link.ToLower(), pattern);
        }
    }
}
