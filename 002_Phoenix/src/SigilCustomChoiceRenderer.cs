/*
 * Shows a sigil choice as a localized label plus a copy of the matching template button, and turns
 * a click into a selection. Each model change destroys the previous copy, picks a template button
 * by the sigil name key, and parents a new instance under this object. A click feeds the model's
 * selection number to the current single-integer choice, advances it and closes the reveal dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.commands;
using solnerex.core.match.selection;
using solnerex.core.data.composition;
using phoenix.match.data;
using phoenix;
using phoenix.data;
using phoenix.enums;

public sealed class SigilCustomChoiceRenderer : VersionedSubscriber<SigilChoiceData> {
  public Text Label;

  public Button FireButton;
  public Button PrimalButton;
  public Button TimeButton;
  public Button ShadowButton;
  public Button JusticeButton;

  private Button buttonInstance;

  override protected void dirtyUpdate() {
    // Without this each update would stack another button beside the old one.
    if (buttonInstance != null) {
      Destroy(buttonInstance.gameObject);
      buttonInstance = null;
    }

    Label.text = L.LT(model.SigilName);

    string sigilName = model.SigilName;
    Button typed = null;
    switch(sigilName) {
      case "rune.selection.fire":
        typed = FireButton;
        break;
      case "rune.selection.primal":
        typed = PrimalButton;
        break;
      case "rune.selection.justice":
        typed = JusticeButton;
        break;
      case "rune.selection.time":
        typed = TimeButton;
        break;
      case "rune.selection.shadow":
        typed = ShadowButton;
        break;
      default:
        Debug.LogError("Unrecognized sigil:" + sigilName);
        break;
    }

    buttonInstance = Instantiate(typed);
    buttonInstance.transform.SetParent(transform, false);
    buttonInstance.onClick.AddListener(onClick);
  }

  void onClick() {
    var s = Finder.FindOrThrow<Selection>();
    var i = s.CurrentChoice as ISingleIntegerChoice;

    // If the current choice is not a single-integer choice, the click does nothing.
    if(i != null) {
      i.Select(model.SelectionNumber);
      i.Root.Advance();
      var revealDialogInstantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
      revealDialogInstantiator.CloseDialog();
    }
  }
}
