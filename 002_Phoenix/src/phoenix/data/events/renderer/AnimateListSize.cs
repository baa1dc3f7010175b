/*
 * On each change to the round list, counts the rounds whose state is anything but Lost and writes
 * that count to an animator integer. For example, rounds Lost, Available and Locked give 2.
 */
using System.Linq;
using phoenix.enums;
using UnityEngine;

namespace phoenix.data.events.renderer
{
    internal sealed class AnimateListSize : VersionedSubscriber<RoundListData>
    {
        public string ParameterName = "SelectedIndex";

        protected override void dirtyUpdate()
        {
            int size = model.Rounds
            .Select(x => x.GetOne<RoundData>())
            .Where(x => x.RoundState != OpponentStatus.Lost)
            .Count();

            this.GetComponent<Animator>().SetInteger(ParameterName, size);
        }
    }
}
