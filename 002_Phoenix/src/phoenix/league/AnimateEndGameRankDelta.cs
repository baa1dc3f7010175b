using System.Collections;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.league
{
   /// <summary>
   /// The leagueAd xml file uses two bar fill amounts(one on top of the other) to make it look like the sliders are changed from one amount to another. This feature is very similar, but we want to change a specific amount not just between the current and what it was.
   /// We also need to do it differently for when we are in a Win vs Loss scenario(one changes up and the other changes down)                                              
   /// </summary>
   public class AnimateEndGameRankDelta : Subscriber<phoenix.data.basic.BasicTieredProgress>
   {
      [SerializeField]
      private Image topSlider;

      [SerializeField]
      private Image bottomSlider;

      [SerializeField]
      private Animator animator;

      [SerializeField]
      private float startDelay = 0.5f;

      [SerializeField]
      private float animationDuration = 1f;

      [SerializeField]
      private float maxPerFrameChangeAmount = .01f;

      [SerializeField]
      private string blendParameterName = "Blend";

      [SerializeField]
      private string gainOutroParameterName = "GainOutro";

      [SerializeField]
      private string gainOutroFullBarParameterName = "GainOutroFullBar";

      [SerializeField]
      private string gainParameterName = "Gain";

      [SerializeField]
      private string lossParameterName = "Loss";

      [SerializeField]
      private string staticBlendParameterName = "Blend_Static";

      [SerializeField]
      private AnimateEndGameMasterRankDelta animateMasterRankDelta;

      [SerializeField]
      private Text placementProgressLabel;

      [SerializeField]
      private Image progressBarsBackground;

      [SerializeField]
      private GameObject sizzleStatic;

      [SerializeField]
      private GameObject sizzleAnimated;

      [SerializeField]
      private Image endOfBarIndicator;

      [SerializeField]
      private GameObject flashEffect;

      private bool initialized;
      private bool isMaster;

      /// <summary>
      /// Model values are on a 0–100 scale and fill amounts on 0–1, so Previous 40 becomes 0.4.
      /// </summary>
      private const float maxPercentage = 100f;
      private float previousPercentage;
      private float currentPercentage;

      private bool gameWin;
      private bool inPlacement;

      protected override void modelChanged()
      {
         base.modelChanged();
         initialize();
      }

      private void initialize()
      {
         // fillRankBarOverTime waits until this is true again before reading any of the state
         // below.
         initialized = false;

         var leagueStatus = model.Composition.GetOne<phoenix.data.league.LeagueStatusData>();
         // Zero games played takes the win/loss path, as does a placement that has just completed.
         inPlacement = leagueStatus.Status.GamesPlayed > 0 && !leagueStatus.Status.JustCompletedPlacement;
         isMaster = leagueStatus.Tier.League == League.Master;

         previousPercentage = model.Previous / maxPercentage;
         currentPercentage = model.Current / maxPercentage;
         
         // Right after placement the bar starts from empty, so the gain animates from 0 to the
         // current value.
         if (leagueStatus.Status.JustCompletedPlacement)
         {
            previousPercentage = 0;
         }

         if (inPlacement)
         {
            initializeForPlacement();
         }
         else
         {
            initializeForWinOrLoss();
         }

         initialized = true;
      }

      private void initializeForWinOrLoss()
      {
         if (!isMaster)
         {
            topSlider.fillAmount = previousPercentage;
            bottomSlider.fillAmount = previousPercentage;

            // Only a strict rise counts as a win, so an unchanged value takes the loss path.
            gameWin = currentPercentage > previousPercentage;

            if (gameWin)
            {
               animator.SetBool(gainParameterName, gameWin);
            }
            else
            {
               animator.SetBool(lossParameterName, !gameWin);
            }

            // Blend starts at the previous fill, and on a win it tracks the bar as it grows.
            animator.SetFloat(blendParameterName, previousPercentage);
            animator.SetFloat(staticBlendParameterName, previousPercentage);
         }
         else
         {
            hideProgressBars();
         }
      }

      private void initializeForPlacement()
      {
         hideProgressBars();
         // For example, Current 3 and Max 5 show as "3 / 5".
         placementProgressLabel.text = $"{model.Current} / {model.Max}";
      }
      private void hideProgressBars()
      {
         topSlider.fillAmount = 0.0f;
         bottomSlider.fillAmount = 0.0f;
         //We call this so that we aren't covered by the background of the bar
         progressBarsBackground.enabled = false;
      }

      /// <summary>
      /// Called by an event in the leagueAd animation.  Please refer to LeagueAdv.xml for more information.
      /// </summary>
      public void AnimateRankDelta()
      {
         // This runs from an animation event, which can arrive before initialize. The coroutine
         // waits for that.
         StartCoroutine(fillRankBarOverTime());
      }

      private IEnumerator fillRankBarOverTime()
      {
         while (!initialized)
         {
            yield return null;
         }

         if (!inPlacement)
         {
            yield return new WaitForSeconds(startDelay);

            if (!isMaster)
            {
               IEnumerator fillBarOverTime;
               if (gameWin)
               {
                  sizzleStatic.SetActive(gameWin);
                  sizzleAnimated.SetActive(gameWin);

                  // On a win only the bottom bar grows, and the end-of-bar indicator follows its
                  // fill.
                  fillBarOverTime = changeFillAmountForImages(bottomSlider, endOfBarIndicator);
                  while (fillBarOverTime.MoveNext())
                  {
                     yield return fillBarOverTime.Current;
                  }
                  // The fill is clamped to currentPercentage, so the full-bar outro plays only
                  // when Current is 100 and is reached within animationDuration.
                  if (bottomSlider.fillAmount == 1.0f)
                  {
                     animator.SetBool(gainOutroFullBarParameterName, true);
                  }
                  else
                  {
                     animator.SetBool(gainOutroParameterName, true);
                  }
                  flashEffect.SetActive(true);
               }
               else
               {
                  //From 80% to 40%... top to bottom
                  fillBarOverTime = changeFillAmountForImages(topSlider);
                  while (fillBarOverTime.MoveNext())
                  {
                     yield return fillBarOverTime.Current;
                  }
                  // On a loss the top bar shrinks first, then the bottom one. They run in
                  // sequence, not together.
                  fillBarOverTime = changeFillAmountForImages(bottomSlider);
                  while (fillBarOverTime.MoveNext())
                  {
                     yield return fillBarOverTime.Current;
                  }
               }

               
            }
            else
            {
               // The master animation starts only once its object is active. There is no timeout.
               while (!animateMasterRankDelta.gameObject.activeSelf)
               {
                  yield return null;
               }
               var animateMasterRank = animateMasterRankDelta.AnimateRankDelta();
               //Animate the rank label
               while (animateMasterRank.MoveNext())
               {
                  yield return animateMasterRank.Current;
               }
            }
         }
         //if we're in placement we want to do nothing here, as the leagueAd button
         //has the animations that we need for this step already on it.
         else
         {
            yield break;
         }
      }

      private IEnumerator changeFillAmountForImages(Image sliderToChange, params Image[] additionalImagesToSet)
      {
         // The per-frame step grows linearly from 0 to maxPerFrameChangeAmount over
         // animationDuration. With 0.01 and 1s, it is 0.005 per frame halfway through. It is
         // frame-based, so the distance covered depends on frame rate. If time runs out first, the
         // fill stops short of the target.
         float elapsedTime = 0.0f;
         float percentComplete = 0.0f;
         float changePerFrameAmount = 0.0f;

         while (elapsedTime < animationDuration)
         {
            // On the first frame this is 0, so nothing moves.
            percentComplete = (elapsedTime / animationDuration);

            changePerFrameAmount = maxPerFrameChangeAmount * percentComplete;

            elapsedTime += Time.deltaTime;

            if (gameWin)
            {
               sliderToChange.fillAmount += changePerFrameAmount;
               animator.SetFloat(blendParameterName, sliderToChange.fillAmount);
               // The fill stops early once it crosses the target, and is snapped exactly onto it.
               if (sliderToChange.fillAmount >= currentPercentage)
               {
                  sliderToChange.fillAmount = currentPercentage;
                  //We've made it to the end of our animation, so we can bail out
                  yield break;
               }
            }
            else
            {
               sliderToChange.fillAmount -= changePerFrameAmount;
               if (sliderToChange.fillAmount <= currentPercentage)
               {
                  sliderToChange.fillAmount = currentPercentage;
                  //We've made it to the end of our animation, so we can bail out
                  yield break;
               }
            }

            foreach(var image in additionalImagesToSet)
            {
               image.fillAmount = sliderToChange.fillAmount;
            }

            yield return null;
         }
      }
   }
}
