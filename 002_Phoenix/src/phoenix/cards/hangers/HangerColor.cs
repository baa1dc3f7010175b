/*
 * Tints the assigned hanger object's renderer; Renderer.material gives it its own material copy.
 */
using UnityEngine;

namespace phoenix.cards.hangers
{
    public class HangerColor : MonoBehaviour
    {
        [SerializeField]
        private GameObject HangerObject;

        public void SetColor(Color color)
        {
            HangerObject.GetComponent<Renderer>().material.color = color;
        }
    }
}
