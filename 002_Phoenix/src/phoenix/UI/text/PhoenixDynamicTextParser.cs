using System.Collections.Generic;
using System.Reflection;
using solnerex.core.attributes;
using solnerex.core.ui.text.parsing.nodes;

namespace phoenix.ui.text
{
    /// Resolves the tokens of card and prompt texts to attribute values of the game's entities and archetypes.
    public static class PhoenixDynamicTextParser
    {
        /// <summary>
        /// Open generic method. It is closed over each definition's value type before it is
        /// invoked.
        /// </summary>
        static readonly MethodInfo getAttribute = typeof(IHasAttributes).GetMethod("GetAttribute");

        /// The value of the attribute the token names, from the first of the lookups that has one (null when none has);
        /// the attributes read are tracked so that the text is parsed again when they change. Null for an unknown token.
        public static Node ParseTokenToEntityValue(string token, HashSet<IAttribute> trackedAttributes, IList<IAttributeDefinition> definitions, IList<IHasAttributes> lookups)
        {
            IAttributeDefinition definition = null;
            // The first definition with a matching name wins. Names compare ordinally and
            // case-sensitively.
            for (var i = 0; i < definitions.Count && definition == null; i++)
            {
                if (definitions[i].Name == token) definition = definitions[i];
            }
            if (definition == null) return null;

            // GetAttribute is generic in the value type, which is only known at run time, so it is
            // invoked through reflection.
            var typed = getAttribute.MakeGenericMethod(definition.ValueType);
            for (var i = 0; i < lookups.Count; i++)
            {
                // Attributes with a null value remain tracked, so if an earlier lookup later gains
                // a value, it takes over on reparse.
                if (lookups[i] == null) continue;
                var attribute = (IAttribute)typed.Invoke(lookups[i], new object[] { definition });
                trackedAttributes.Add(attribute);
                if (attribute.Value != null) return new Constant(attribute.Value);
            }
            return new Constant(null);
        }
    }
}
