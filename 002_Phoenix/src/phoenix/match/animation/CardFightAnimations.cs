using System;
using solnerex.core;
using phoenix.enums;
using solnerex.core.animation.paths;
using phoenix.match.commands.animation;
using phoenix.match.effects;

namespace phoenix.match.animation
{
   /// <summary>
   /// Stores the animation paths for card fights.
   /// </summary>
   [Serializable]
   public class CardFightAnimations
   {
      /// <summary>
      /// The amount of damage a player's character must take to be able to be
      /// considered a large fight animation.
      /// </summary>
      public int LargeThreshold;
      /// <summary>
      /// The amount of damage a player's character must take to be able to be
      /// considered a medium fight animation.
      /// </summary>
      public int MediumThreshold;
      /// <summary>
      /// One set of fight paths for each player, with a separate set for when that player's avatar
      /// is the fighter.
      /// </summary>
      public PlayerCardFightAnimaitons Player1Avatar;
      public PlayerCardFightAnimaitons Player1;
      public PlayerCardFightAnimaitons Player2Avatar;
      public PlayerCardFightAnimaitons Player2;

      /// <summary>
      /// Only Player1 and Player2 are mapped; any other value throws.
      /// </summary>
      public PlayerCardFightAnimaitons GetAnimations(Player player, bool isAvatar)
      {
         switch(player)
         {
            case Player.Player1: return isAvatar ? Player1Avatar : Player1;
            case Player.Player2: return isAvatar ? Player2Avatar : Player2;
            default: throw new ArgumentOutOfRangeException("player", player, null);
         }
      }
   }

   /// <summary>
   /// Small and Medium hold a single path per attack direction, while Large holds a two-step path
   /// per direction.
   /// </summary>
   [Serializable]
   public class PlayerCardFightAnimaitons
   {
      public SingleAttackDirectionAnimations Small;
      public SingleAttackDirectionAnimations Medium;
      public TwoStepAttackDirectionAnimations Large;
   }
}
