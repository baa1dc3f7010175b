/*
 * JSON messages for the free totem exchange: an empty request, the reply listing choices under
 * "choices", and the selection sent back under "choice".
 */
using System.Collections.Generic;
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using JsonFx.Json;

namespace phoenix.totems.messages
{
    [SolnerexJsonMessage(false)]
    public class PhoenixRequestFreeTotemChoices
    {
    
    }

    [SolnerexJsonMessage(false)]
    public class PhoenixFreeTotemChoices : NetworkMessageEvent
    {
        [JsonNameAttribute("choices")]
        public List<ArchetypeID> Choices;
    }

    [SolnerexJsonMessage(false)]
    public class PhoenixFreeTotemSelection
    {
        [JsonNameAttribute("choice")]
        public ArchetypeID Choice;
    }
}
