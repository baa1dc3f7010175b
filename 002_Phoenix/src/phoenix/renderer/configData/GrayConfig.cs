/*
 * A renderer config component holding one Gray value; Clone makes a new instance with that value
 * copied.
 */
using phoenix.data;
using phoenix.enums;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.renderer.configData
{
    public sealed class GrayConfig : DataComponent
    {
        public float Gray;

        public GrayConfig()
        {

        }

        public override DataComponent Clone()
        {
            return new GrayConfig()
            {
                Gray = this.Gray
            };
        }

    }
}
