/*
 * Holds the single color given to the constructor. Version always returns 1, because nothing here
 * changes the color after construction.
 */
using phoenix.enums;
using solnerex.core.data.composition;
using phoenix.data;

namespace phoenix.campaign
{
    /// <summary>
    /// A Colors stuff for campaign lanes
    /// </summary>
    public sealed class BasicColorsData : ColorsData
    {
        public BasicColorsData(Colors color)
        {
            colorList.Add(color);
        }
       
        protected override void callBaseUpdateColorsInstead()
        {
            
        }
        
        public override ulong Version
        {
            get
            {
                return 1;
            }
        }
    }
}
