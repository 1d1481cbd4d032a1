/*
 * Entry subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    public class NoBorderEntry: Entry
    {
        public NoBorderEntry()
        {

        }
    }
}
