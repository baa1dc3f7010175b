/*
 * A simple dropdown built from text options. AddItems clears the list and then adds each string.
 * AddItem creates a ComboBoxNode from the prefab and gives it this box so that it can report a
 * selection back through SetOptionSelected. The list grows by cellHeight for each node added and
 * shrinks by cellHeight times the node count on clear. The selection is kept only as the text of
 * SelectedNode, so the index lookup matches by string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace phoenix
{
    public class BasicComboBox : MonoBehaviour
    {
        [SerializeField] private RectTransform DropDownList;
        [SerializeField] private Text SelectedNode;
        [SerializeField] private GameObject NodePrefab;
        public float cellHeight = 30.0f;
        private List<string> nodes = new List<string>();
        private List<GameObject> createdNodes = new List<GameObject>();

        public List<GameObject> CreatedNodes { get { return createdNodes; } }

        // Use this for initialization
        private void Start()
        {
            // The list starts hidden. ToggleDropDownList opens it, and every SetOptionSelected
            // call closes it.
            DropDownList.gameObject.SetActive(false);
        }

        public void AddItems(string[] list, bool localize = false)
        {
            ClearItems();
            for (int i = 0; i < list.Length; i++)
            {
                AddItem(list[i], localize);
            }

            // The first item becomes the initial selection and is localized the same way AddItem
            // localized it. With an empty array the previous selected text stays.
            if (list.Length > 0)
            {
                string nodeName = list[0];
                if (localize)
                {
                    nodeName = L.LT(nodeName);
                }
                SetOptionSelected(nodeName);
            }
        }

        public void AddItem(string nodeName, bool localize = false, Transform alternativeParent = null)
        {
            if (localize)
            {
                nodeName = L.LT(nodeName);
            }

            nodes.Add(nodeName);
            
            ComboBoxNode newNode = GameObject.Instantiate(NodePrefab).GetComponent<ComboBoxNode>();
            // The list gets one cell taller for each node. For example, three items with
            // cellHeight 30 add 90 to the height.
            DropDownList.sizeDelta = new Vector2(DropDownList.sizeDelta.x, DropDownList.sizeDelta.y + cellHeight);

            newNode.Init(nodeName, this);
            // ClearItems does not destroy nodes placed under alternativeParent, because it only
            // walks DropDownList's children. It still removes those nodes from both lists and
            // takes their height off.
            Transform nodeParent = (alternativeParent == null) ? DropDownList.transform : alternativeParent;
            newNode.transform.SetParent(nodeParent);
            newNode.transform.ToIdentityTransform();
            createdNodes.Add(newNode.gameObject);
        }

        public void SetOptionSelected(string newSelection)
        {
            SelectedNode.text = newSelection;
            DropDownList.gameObject.SetActive(false);
        }

        public void SetOptionSelected(Text dropDownText)
        {
            this.SetOptionSelected(dropDownText.text);
        }
        public string GetOptionSelected()
        {
            return SelectedNode.text;
        }

        public int GetOptionSelectedIndex()
        {
            // Returns -1 when the shown text is not among the options. If names are duplicated,
            // the first match is returned.
            return nodes.IndexOf(SelectedNode.text);
        }

        public void ClearItems()
        {
            foreach (Transform transform in DropDownList.transform)
            {
                GameObject.Destroy(transform.gameObject);
            }

            // Takes off the same cellHeight per node that AddItem added, before nodes is cleared.
            // For example, 3 nodes at 30 remove 90.
            DropDownList.sizeDelta = new Vector2(DropDownList.sizeDelta.x, DropDownList.sizeDelta.y - cellHeight * nodes.Count);
            nodes.Clear();
            createdNodes.Clear();
        }

        public void ToggleDropDownList()
        {
            DropDownList.gameObject.SetActive(!DropDownList.gameObject.activeSelf);
        }
    }
}
