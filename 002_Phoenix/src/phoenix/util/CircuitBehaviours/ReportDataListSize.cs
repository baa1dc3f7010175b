/*
 * On each dirty update, sends the DataListLookup's list count through a UnityEvent. Nothing is
 * sent while there is no model.
 */
using solnerex.core.data.providers;
using phoenix.data.basic;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.util.CircuitBehaviours
{
    internal class ReportDataListSize : VersionedSubscriber<DataListLookup>
    {
        [SerializeField]
        UnityEventInt Output_DataListSize;

        protected override void dirtyUpdate()
        {
            if (model != null)
            {
                Output_DataListSize.Invoke(model.DataList.Count);
            }
        }
    }
}
