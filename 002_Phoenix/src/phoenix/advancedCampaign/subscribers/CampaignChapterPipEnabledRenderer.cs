/*
 * Shows pipEnabledObject only while the selected chapter index equals the serialized chapterIndex,
 * rechecking when modelChanged runs and on each dirty update.
 */
using solnerex.core.data;
using UnityEngine;

namespace phoenix.advancedCampaign.subscribers
{
  public class CampaignChapterPipEnabledRenderer : VersionedSubscriber<SelectedData<int>>
  {
    #region MemberData

    [SerializeField]
    [Tooltip("The object to enable when the pip should be enabled.")]
    private GameObject pipEnabledObject;

    [SerializeField]
    [Tooltip("The chapter index which this pip corresponds to.")]
    private int chapterIndex;

    #endregion

    #region Framework

    protected override void modelChanged()
    {
      base.modelChanged();
      this.setObjectVisibility();
    }

    protected override void dirtyUpdate()
    {
      this.setObjectVisibility();
    }

    #endregion

    #region Can't yet

    private void setObjectVisibility()
    {
      // Logs and returns so a missing reference does not throw.
      if (this.pipEnabledObject == null)
      {
        Debug.LogErrorFormat("Missing serialized object on {0} on object {1}", this.GetType().Name, this.gameObject.name);

        return;
      }

      // A null model hides the object; e.g. chapterIndex 2 is visible only while Selected is 2.
      this.pipEnabledObject.SetActive(this.model != null && this.model.Selected == this.chapterIndex);
    }

    #endregion
  }
}
