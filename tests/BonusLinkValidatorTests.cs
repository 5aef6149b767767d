/*
 * Checks the plug-in's bonus link validator: a link on the loyalty host that carries a GUID is
 * valid, while an empty link, another host or a cut-off GUID is not.
 */
using Plugin.ObneDex.App.Validators;
using Xunit;

namespace Tests
{
    public class BonusLinkValidatorTests
    {
        [Fact]
        public void Link_on_the_loyalty_host_with_a_guid_is_valid_once_line_breaks_are_removed()
        {
            // The host is in capitals and a line break splits the GUID, so the check must ignore
            // case in the host and drop the break first.
            Assert.True(new BonusLinkValidator().Validate("https://LOYALTY.example/card/3f2504e0-4f89-11d3-9a0c-\n0305e82c3301").IsValid);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("https://other.example/card/3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
        [InlineData("https://loyalty.example/card/3f2504e0")]
        public void Empty_link_other_host_or_no_guid_is_invalid(string link)
        {
            Assert.False(new BonusLinkValidator().Validate(link).IsValid);
        }
    }
}
