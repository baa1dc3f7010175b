using solnerex.core.data.composition;

namespace phoenix.leaderboards.composition
{
   /// <summary>
   /// This data is placed on the Composition of each friend tied to the profile player's mastery list.  The FreindMasterRepeater uses this data to sort its content elements.
   /// </summary>
   public class FriendMasterSortOrderData : DataComponent
   {
      /// <summary>
      /// Set once at construction; a different order needs a new data component.
      /// </summary>
      public readonly int MasterSortOrder;

      public FriendMasterSortOrderData(int masterSortOrder)
      {
         MasterSortOrder = masterSortOrder;
      }
   }
}
