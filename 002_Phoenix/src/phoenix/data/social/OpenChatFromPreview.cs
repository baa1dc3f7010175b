/*
 * Selects the friend from the shown chat message as the selected item of the enclosing social
 * object.
 */
using solnerex.core.data.composition;
using phoenix.data.social.subscribers;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.social
{
  [RequireComponent( typeof( Selectable ) )]
  public class OpenChatFromPreview : Subscriber<PhoenixChatMessage>
  {
    public void SelectFriend()
    {
      // Uses the SocialObject above this object and sets its selected data to the composition
      // behind model.Friend; either cast throws InvalidCastException if the types differ.
      DataComposition dc = GetComponentInParent<SocialObject>().GetComponent<SubscriptionProvider>().Data;

      ((solnerex.core.data.SelectedData<DataComposition>)dc.GetOne<solnerex.core.data.SelectedData>()).Selected = ((solnerex.core.data.composition.DataComponent)model.Friend).Composition;
    }
  }
}
