/*
 * An HTML manual (HtmlManualViewModel): the web view of WebContentView on the manual's page.
 */
namespace Rendarel.UI.Views
{
    public class HtmlManualView : WebContentView
    {
    }
}
