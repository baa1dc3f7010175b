/*
 * Tags every instance in Awake so that, in Start, only the first instance found with a given
 * uniqueName enables its childToEnable.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Assertions;

namespace phoenix.match.animations {
  public class EnforceUniqueFX : MonoBehaviour {

    [SerializeField]
    Transform childToEnable;

    [SerializeField]
    [Tooltip("Only one EnforceUnique instance of this name will display.")]
    public string uniqueName = "uniqueName";

    void Awake() {
      gameObject.tag = "FastFind";
    }

    void Start() {
      // The Awake tagging lets this search find other instances; whichever comes first in the
      // returned array shows its child, and the rest leave it untouched.
      var firstUnique = GameObject.FindGameObjectsWithTag("FastFind")
        .Where(x => x.GetComponent<EnforceUniqueFX>() != null)
        .Select(x => x.GetComponent<EnforceUniqueFX>() )
        .Where( x => x.uniqueName == uniqueName )
        .ToArray();

      if( firstUnique[0] == this ) {
        childToEnable.gameObject.SetActive(true);
        return;
      }
    }
  }
}
