/*
 * Gives the landscape screen one shared view model, reachable through Instance.
 */
namespace teltaRix.ViewModel
{
    public class LandScapeViewModel : ScreenViewModel<LandscapeScreen>
    {
        public static LandScapeViewModel Instance { get; } = new LandScapeViewModel();
    }
}
