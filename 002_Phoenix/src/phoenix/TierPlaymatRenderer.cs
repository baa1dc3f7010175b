/*
 * Shows one playmat decoration for the player's league tier. All four objects are hidden on start
 * and again on every model change. At the Master league, Master is shown with the score written
 * into the text component it carries. Otherwise Tier1, Tier2 or Tier3 is shown by tier number.
 */
using phoenix.data.league;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
  public class TierPlaymatRenderer : Subscriber<LeagueStatusData>
  {
    public GameObject Tier1, Tier2, Tier3, Master;

    protected override void start()
    {
      base.start();

      Tier1.SetActive(false);
      Tier2.SetActive(false);
      Tier3.SetActive(false);
      Master.SetActive(false);
    }

    protected override void modelChanged()
    {
      base.modelChanged();

      Tier1.SetActive(false);
      Tier2.SetActive(false);
      Tier3.SetActive(false);
      Master.SetActive(false);

      // Master is checked first and returns early, so the tier number is ignored there. A tier
      // outside 1 to 3 leaves every object hidden.
      League l = (League)model.Tier.League;

      if (l == League.Master)
      {
        Master.SetActive(true);
        FreeTypePluginTextArea textboxVector = Master.GetComponent<FreeTypePluginTextArea>();

        // The FreeType text area is preferred and a Unity Text is the fallback. If neither is
        // present, an error is logged.
        if (textboxVector != null)
        {
          textboxVector.Text = model.Tier.Score.ToString();
        }
        else
        {
          Text textboxUnity = Master.GetComponent<Text>();
          if (textboxUnity != null)
          {
            textboxUnity.text = model.Tier.Score.ToString();
          }
          else
          {
            Debug.LogErrorFormat(this, "Could not find text element on {0} ({1})", GetType().Name, gameObject.name);
          }
        }

        return;
      }

      switch (Model.Tier.Tier)
      {
        case 1:
          {
            Tier1.SetActive(true);
            break;
          }
        case 2:
          {
            Tier2.SetActive(true);
            break;
          }
        case 3:
          {
            Tier3.SetActive(true);
            break;
          }
      }
    }
  }
}
