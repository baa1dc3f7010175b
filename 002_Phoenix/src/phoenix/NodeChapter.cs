using solnerex.core.data.composition;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace phoenix
{
    /// <summary>
    /// Turns a campaign node name into one of the Chapters values. A name that parses directly is
    /// used as is. A name found only in a fixed three-entry fallback table is mapped, and an error
    /// is logged. Any other name throws, so an instance never holds an unresolved chapter.
    /// </summary>
    class NodeChapter: DataComponent
    {
        public readonly Chapters Chapter;
        public enum Chapters { Justice, Primal, Time, Fire, Shadow, Boss };

        public NodeChapter(string nodeName)
        {
            Chapters chapter;
            if (!EnumUtil.TryParse(nodeName, out chapter))
            {
                // Fallback table for names that fail the enum parse. For example, "Storm" fails to
                // parse, is looked up here, and yields Chapters.Primal along with an error log.
                Dictionary<string, Chapters> oldElementMap = new Dictionary<string, Chapters>
                {
                        { "Light", Chapters.Time },
                        { "Wild", Chapters.Justice },
                        { "Storm", Chapters.Primal },
                };

                if (oldElementMap.TryGetValue(nodeName, out chapter))
                {
                    string logMessage = string.Format("Mapping corrupt server data, campaign node '{0}' replaced with '{1}'", nodeName, chapter);
                    Debug.LogError(logMessage);
                }
                else
                {
                    // Any name that is neither a Chapters value nor a key in the fallback table
                    // ends construction with an exception.
                    string message = string.Format("Cannot identify campaign chapter '{0}'", nodeName);
                    var ex = new Exception(message);
                    throw ex;
                }
            }
            Chapter = chapter;
        }
    }
}
