using System;
using UICommons.Base;

namespace GalvelioClient.View.PopupWindows
{
    /// <summary>
    /// Base of the invitation windows; Prompt tells the opener what to report when one closes.
    /// </summary>
    public class OShareWindow : OWindow
    {
        public Action<string> Prompt;
    }
}
