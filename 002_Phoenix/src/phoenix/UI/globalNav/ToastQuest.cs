/*
 * Shows a quest toast and animates its tiered progress from the previous value to the current one,
 * as a Command coroutine. execute copies the prefab, fills its Data with progress, name,
 * description and image, then raises the progress over a time that grows with the gain. It then
 * waits until the copy is destroyed, which Stop can do. The toast's life therefore lasts until
 * something destroys the instance.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.data.basic;
using UnityEngine;

namespace phoenix.UI.globalNav {
  public class ToastQuest : Command {
    /// <summary>
    /// Seconds of animation per point gained; a gain of 40 points animates over 0.05 * 40 = 2
    /// seconds.
    /// </summary>
    private const float TimerPerPoint = 0.05f;
    private readonly string body;
    private readonly int currentProgress;
    private readonly string imagePath;
    private readonly bool incrementOnPrevious;
    private readonly string name;
    private readonly Transform parent;
    private readonly int previousProgress;
    private readonly SubscriptionProvider toastPrefab;
    private readonly IList<float> thresholds;
    private SubscriptionProvider toastInstance;

    public ToastQuest(SubscriptionProvider toastPrefab
    , Transform parent
    , string imagePath
    , string name
    , string body
    , int previousProgress
    , int currentProgress
    , IList<float> thresholds) {
      this.toastPrefab = toastPrefab;
      this.parent = parent;
      this.imagePath = imagePath;
      this.name = name;
      this.body = body;
      this.previousProgress = previousProgress;
      this.currentProgress = currentProgress;
      this.thresholds = thresholds;
      // The maxProgress constructor sets this back to false after chaining here.
      incrementOnPrevious = true;
    }

    public ToastQuest(SubscriptionProvider toastPrefab
    , Transform parent
    , string imagePath
    , string name
    , string body
    , int previousProgress
    , int currentProgress
    , int maxProgress) :
      this(toastPrefab
      , parent
      , imagePath
      , name
      , body
      , previousProgress
      , currentProgress
      , new List<float>{maxProgress}) {
      // Runs after the chained constructor, so it overrides the true set there; the single
      // maxProgress becomes a one-entry threshold list.
      incrementOnPrevious = false;
    }

    /// <summary>
    /// Destroying the copy ends the final wait loop in execute; before execute runs there is
    /// nothing to destroy.
    /// </summary>
    public void Stop() {
      if (toastInstance != null) {
        Object.Destroy(toastInstance.gameObject);
      }
    }

    protected override IEnumerator execute() {
      toastInstance = Object.Instantiate(toastPrefab);
      toastInstance.gameObject.SetActive(true);
      // Passing false keeps the prefab's local layout under the new parent rather than its world
      // position.
      toastInstance.transform.SetParent(parent, false);
      var progress = new BasicTieredProgress(currentProgress, thresholds, incrementOnPrevious, previousProgress);
      var data = new DataComposition();
      data.Add(progress);
      data.Add(new BasicName(name));
      data.Add(new BasicDescription(body));
      data.Add(new BasicImage(imagePath));
      toastInstance.Data = data;
      var delta = currentProgress - previousProgress;
      // A zero or negative gain gives a time of zero or less, so the loop is skipped and the final
      // value is set at once.
      var animationTime = TimerPerPoint * delta;
      var startTime = Time.time;

      // A destroyed Unity object compares equal to null, so Stop also ends the animation early.
      while(toastInstance != null && Time.time - startTime < animationTime) {
        // The fraction is taken before the yield, so each step trails by a frame; the final Set
        // lands on the exact value.
        var percentComplete = (Time.time - startTime) / animationTime;
        yield return null;
        progress.Set(previousProgress + delta * percentComplete);
      }

      progress.Set(currentProgress);

      while(toastInstance != null) {
        yield return null;
      }
    }
  }
}
