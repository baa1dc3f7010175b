using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.layout.itemlist
{
    /// The entries a list behaviour lays out and renders, in order.
    public class ItemList : MonoBehaviour
    {
        readonly List<object> data = new List<object>();

        public IList Data
        {
            get { return data; }
        }

        public void SetData(IEnumerable items)
        {
            data.Clear();
            foreach (var item in items) data.Add(item);
        }
    }
}
