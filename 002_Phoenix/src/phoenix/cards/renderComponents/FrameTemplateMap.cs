/*
 * Fills a color-to-asset dictionary from the suffixes of the asset names.
 */
using System.Collections.Generic;
using phoenix.enums;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
    public static class FrameTemplateMap
    {
        public static void ToFrameTextureMap<TImageType>(this IEnumerable<TImageType> texturesToUse, Dictionary<Colors, TImageType> map) where TImageType : Object
        {
            foreach (TImageType img in texturesToUse)
            {
                Colors? color = null; 
                
                // Suffixes are tested in order with EndsWith, so "frame_red" maps to Fire. A name
                // with none of these suffixes throws.
                if (img.name.EndsWith("yellow"))
                {
                    color = Colors.Time;
                }
                else if (img.name.EndsWith("blue"))
                {
                    color = Colors.Primal;
                }
                else if (img.name.EndsWith("green"))
                {
                    color = Colors.Justice;
                }
                else if (img.name.EndsWith("red"))
                {
                    color = Colors.Fire;
                }
                else if (img.name.EndsWith("purple"))
                {
                    color = Colors.Shadow;
                }
                else if(img.name.EndsWith("grey"))
                {
                    color = Colors.Colorless;
                }

                if(!color.HasValue)
                {
                    throw new System.Exception("Unrecognized color: " + img.name);
                }

                // Dictionary.Add throws if two assets end in the same color suffix, or if the map
                // already holds that color.
                map.Add(color.Value, img);
            }
        }
    }
}
