/*
 * Checks that the shell page shows a four-part version, loads the search page in IFRAME1 and
 * includes the confirmation modal.
 */
using Xunit;

namespace SIVApp.Tests;

[Collection("site")]
public class DefaultTests(Site site)
{
    [Fact]
    public void ShellShowsVersionAndSearchInIframe()
    {
        var browser = site.Browser();
        string html = browser.Open("Default.aspx");

        Assert.Matches(@"Vers&#227;o: \d+\.\d+\.\d+\.\d+", html);
        Assert.Contains("<iframe id=\"IFRAME1\" name=\"IFRAME1\" src=\"ConsultarForm.aspx\"", html);
        Assert.Contains("id=\"modal-confirmation\"", html);
    }
}
