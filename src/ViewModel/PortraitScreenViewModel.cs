/*
 * Gives the portrait screen one shared view model, reachable through Instance.
 */
namespace teltaRix.ViewModel
{
    public class PortraitScreenViewModel : ScreenViewModel<PortraitScreen>
    {
        public static PortraitScreenViewModel Instance { get; } = new PortraitScreenViewModel();
    }
}
