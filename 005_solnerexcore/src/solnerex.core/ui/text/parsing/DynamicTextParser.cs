/*
 * Scans a text for {...} spans and replaces each span with the formatted value of the expression
 * inside, which the nested Reader reads. The Reader parses one span by recursive descent: an
 * operand, then any chain of .name(args) calls. The function for each call is looked up through
 * the resolver under the name with a leading dot, and it receives the current value as its first
 * argument. Parse and lookup failures raise FormatException, which ParseText catches so that it
 * copies the span as written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using solnerex.core.ui.text.parsing.nodes;

namespace solnerex.core.ui.text.parsing
{
    /// Replaces each {expression} of a text with its value. An expression is a token the resolver knows or a number (in
    /// arguments also a word or a "quoted" text), followed by member calls such as .Contains(Item), which the resolver gives
    /// for ".Contains". An expression that cannot be read, or names an unknown token, is left as it is written.
    public static class DynamicTextParser
    {
        public static string ParseText(string text, Func<string, Node> resolveToken)
        {
            // A null, empty or brace-free text is returned unchanged, without allocating a
            // builder.
            if (string.IsNullOrEmpty(text) || text.IndexOf('{') < 0) return text;
            var result = new StringBuilder(text.Length);
            var position = 0;
            while (position < text.Length)
            {
                var open = text.IndexOf('{', position);
                // A span ends at the first } after its {, so braces do not nest. An opening brace
                // with no closing brace copies the rest of the text literally.
                var close = open < 0 ? -1 : text.IndexOf('}', open);
                if (close < 0)
                {
                    result.Append(text, position, text.Length - position);
                    break;
                }
                result.Append(text, position, open - position);
                try
                {
                    // Example: "Hi {Name}!", with Name resolving to a Constant of "Ann", gives "Hi
                    // Ann!". If Name is unknown, "{Name}" is kept.
                    result.Append(Format(new Reader(text.Substring(open + 1, close - open - 1), resolveToken).ReadAll()));
                }
                catch (FormatException)
                {
                    // Only FormatException is caught, which includes Function's
                    // wrong-argument-count error; other exceptions from a resolver or a function
                    // body pass out of ParseText.
                    result.Append(text, open, close - open + 1);
                }
                position = close + 1;
            }
            return result.ToString();
        }

        /// The text of a value: lists joined with commas, nothing for null.
        public static string Format(object value)
        {
            if (value == null) return string.Empty;
            if (value is string text) return text;
            // Strings are checked first because a string is also IEnumerable and would otherwise
            // be split into characters. Nested lists are flattened by recursion.
            if (value is IEnumerable list)
            {
                var parts = new List<string>();
                foreach (var item in list) parts.Add(Format(item));
                return string.Join(", ", parts);
            }
            // Invariant culture keeps numbers free of locale separators, so 1.5 always formats as
            // "1.5".
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        sealed class Reader
        {
            readonly string text;
            readonly Func<string, Node> resolve;
            int position;

            public Reader(string text, Func<string, Node> resolve)
            {
                this.text = text;
                this.resolve = resolve;
            }

            public object ReadAll()
            {
                var value = expression(false);
                // Anything left after a complete expression, such as a second token, makes the
                // span invalid.
                if (peek() != '\0') throw new FormatException("Unexpected '" + peek() + "' in {" + text + "}.");
                return value;
            }

            /// <summary>
            /// The argument flag allows quoted texts and bare words as operands; at the top level
            /// only resolved tokens and integers are accepted.
            /// </summary>
            object expression(bool argument)
            {
                var value = operand(argument);
                while (peek() == '.')
                {
                    position++;
                    var name = word();
                    // A Constant returned for the dotted name counts as no function.
                    var function = resolve("." + name) as Function;
                    if (function == null) throw new FormatException("No function " + name + " in {" + text + "}.");
                    // The value the call is made on becomes arguments[0], which is why Function
                    // expects ArgumentCount + 1 arguments.
                    var arguments = new List<object> { value };
                    expect('(');
                    if (peek() != ')')
                    {
                        arguments.Add(expression(true));
                        // Example: {List.Contains("a b", x)} builds the arguments [List's value,
                        // "a b", x].
                        while (peek() == ',')
                        {
                            position++;
                            arguments.Add(expression(true));
                        }
                    }
                    expect(')');
                    value = function.Evaluate(arguments.ToArray());
                }
                return value;
            }

            object operand(bool argument)
            {
                if (argument && peek() == '"')
                {
                    // Quotes have no escape: the quoted text runs to the next double quote.
                    var end = text.IndexOf('"', position + 1);
                    if (end < 0) throw new FormatException("Unclosed quote in {" + text + "}.");
                    var quoted = text.Substring(position + 1, end - position - 1);
                    position = end + 1;
                    return quoted;
                }
                var token = word();
                var node = resolve(token);
                // Resolved tokens take precedence over numbers, so a resolver that knows "3"
                // overrides the integer 3.
                if (node != null) return node.Evaluate(new object[0]);
                int number;
                if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) return number;
                if (!argument) throw new FormatException("Unknown token " + token + ".");
                // Inside arguments an unknown bare word is passed on as its own text.
                return token;
            }

            string word()
            {
                // Called for its side effect of skipping whitespace before the word starts.
                peek();
                var start = position;
                while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_' || text[position] == '-')) position++;
                // A token is a run of letters, digits, underscores and hyphens, so -5 reads as one
                // token and parses as a negative integer. An empty run is an error.
                if (position == start) throw new FormatException("A token is missing in {" + text + "}.");
                return text.Substring(start, position - start);
            }

            void expect(char c)
            {
                if (peek() != c) throw new FormatException("'" + c + "' is missing in {" + text + "}.");
                position++;
            }

            char peek()
            {
                while (position < text.Length && char.IsWhiteSpace(text[position])) position++;
                // '\0' stands for the end of the span, which the callers compare against.
                return position < text.Length ? text[position] : '\0';
            }
        }
    }
}
