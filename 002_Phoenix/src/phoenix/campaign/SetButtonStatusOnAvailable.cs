/*
 * Makes the Button interactable only while the node is available.
 */
namespace phoenix.campaign
{
    [UnityEngine.RequireComponent(typeof(UnityEngine.UI.Button))]
    public class SetButtonStatusOnAvailable : SetStatusOnAvailable
    {
        protected override void setStatus()
        {
            GetComponent<UnityEngine.UI.Button>().interactable = model.IsAvailable;
        }
    }
}
