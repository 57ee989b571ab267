/*
 * Requests a screen refresh, naming the screen or leaving ScreenId null through the parameterless
 * constructor.
 */
namespace Velroren.AvocetVM.Client.Mobile.HandlerMessages
{
    public class ScreenRefreshMessage
    {
        public string ScreenId;

        public ScreenRefreshMessage(string screenId)
        {
            ScreenId = screenId;
        }

        public ScreenRefreshMessage()
        {
            ScreenId = null;
        }
    }
}
