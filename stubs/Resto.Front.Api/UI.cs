// Stand-in for the restaurant front's API (Resto.Front.Api): the dialogs that a payment system
// shows to the cashier.
using System.Collections.Generic;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;
using Resto.Front.Api.UI.Templates;

namespace Resto.Front.Api.UI.Templates
{
    public enum ButtonWidth
    {
        Normal
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        /// <summary>Answers the chosen index, or -1 when the cashier cancels.</summary>
        int ShowChooserPopup(string title, List<string> items, int selectedIndex, ButtonWidth buttonWidth);

        /// <summary>Answers null when the cashier cancels.</summary>
        IInputDialogResult ShowInputDialog(string title, InputDialogTypes type);

        /// <summary>Answers null when the cashier cancels.</summary>
        IInputDialogResult ShowExtendedInputDialog(string title, string subtitle, ExtendedInputDialogSettings settings, string yesButtonTitle);
    }
}

namespace Resto.Front.Api.Extensions
{
    public static class ViewManagerExtensions
    {
        /// <summary>A chooser with nothing chosen beforehand and buttons of normal width.</summary>
        public static int ShowChooserPopup(this IViewManager viewManager, string title, List<string> items)
        {
            return viewManager.ShowChooserPopup(title, items, -1, ButtonWidth.Normal);
        }
    }
}
