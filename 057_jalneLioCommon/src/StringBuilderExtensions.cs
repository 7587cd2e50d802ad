/*
 * Adds chaining helpers to StringBuilder: appending values followed by an HTML line break,
 * appending several strings in one call, joining a sequence with a separator, and cutting the
 * builder to a maximum length with a trailing ellipsis. Every method writes into the builder it is
 * given and returns that same builder, except ClearOrNew, which creates a builder when given null.
 * JoinAndTrimWithEllipses combines the joining loop with TrimWithEllipsis and checks the length
 * between elements, so enumeration stops once the limit is reached.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace jalneLio.Common {
    public  static class StringBuilderExtensions {
        /// <summary>
        /// The tag starts with a space, so each AppendHtmlLine writes the value followed by "
        /// &lt;br/&gt;", with no newline character added.
        /// </summary>
        const string HtmlBrTag = " <br/>";
        
        public static StringBuilder AppendHtmlLine(this StringBuilder sb) {
            return sb.Append(HtmlBrTag);
        }
        
        public static StringBuilder AppendHtmlLine(this StringBuilder sb, string value) {
            return sb.Append(value)
                .Append(HtmlBrTag);
        }
        
        public static StringBuilder AppendHtmlLine(this StringBuilder sb, Guid value) {
            return sb.Append(value)
                .Append(HtmlBrTag);
        }
        
        /// <summary>
        /// Non-string values go through StringBuilder's object overload, which appends their
        /// ToString text.
        /// </summary>
        public static StringBuilder AppendHtmlLine(this StringBuilder sb, object value) {
            return sb.Append(value)
                .Append(HtmlBrTag);
        }
        
        /// <summary>
        /// The fixed overloads for two to seven strings let such calls bind without allocating the
        /// array that the params version below needs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static StringBuilder Append(this StringBuilder sb, string value1, string value2) {
            return sb.Append(value1)
                     .Append(value2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static StringBuilder Append(this StringBuilder sb, string value1, string value2, string value3) {
            return sb.Append(value1)
                     .Append(value2)
                     .Append(value3);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static StringBuilder Append(this StringBuilder sb, string value1, string value2, string value3, string value4) {
            return sb.Append(value1)
                     .Append(value2)
                     .Append(value3)
                     .Append(value4);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static StringBuilder Append(this StringBuilder sb, string value1, string value2, string value3, string value4, string value5) {
            return sb.Append(value1)
                     .Append(value2)
                     .Append(value3)
                     .Append(value4)
                     .Append(value5);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static StringBuilder Append(this StringBuilder sb, string value1, string value2, string value3, string value4, string value5, string value6) {
            return sb.Append(value1)
                     .Append(value2)
                     .Append(value3)
                     .Append(value4)
                     .Append(value5)
                     .Append(value6);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static StringBuilder Append(this StringBuilder sb, string value1, string value2, string value3, string value4, string value5, string value6, string value7) {
            return sb.Append(value1)
                     .Append(value2)
                     .Append(value3)
                     .Append(value4)
                     .Append(value5)
                     .Append(value6)
                     .Append(value7);
        }

        public static StringBuilder Append(this StringBuilder sb, params string[] values) {
            foreach (var value in values) {
                sb.Append(value);
            }
            return sb;
        }

        public static StringBuilder AppendLine(this StringBuilder sb, params string[] values) {
            foreach (var value in values) {
                sb.Append(value);
            }
            // The terminator is the one StringBuilder.AppendLine writes, added once after all the
            // values.
            return sb.AppendLine();
        }

        /// <summary>
        /// Writes the first element bare and a separator before each later one; an empty sequence
        /// leaves the builder unchanged.
        /// </summary>
        public static StringBuilder Join<T>(this StringBuilder stringBuilder, string separator, System.Collections.Generic.IEnumerable<T> values) {
            if (stringBuilder == null) {
                throw new ArgumentNullException(nameof(stringBuilder));
            } else if (values == null) {
                throw new ArgumentNullException(nameof(values));
            }
                
            using (var e = values.GetEnumerator()) {
                if (!e.MoveNext()) {
                    return stringBuilder;
                }

                // Null elements are skipped, but their separators are still written, so {"a",
                // null, "b"} joined with "," gives "a,,b". With an unconstrained T, elements go
                // through the object overload, so value types are boxed and written through
                // ToString.
                if (e.Current != null) {
                    stringBuilder.Append(e.Current);
                }
                
                while (e.MoveNext()) {
                    if(separator != null) {
                        stringBuilder.Append(separator);
                    }
                    if (e.Current != null) {
                        stringBuilder.Append(e.Current);
                    }   
                }
            }

            return stringBuilder;
        }

        /// <summary>
        /// Walks the sequence the same way as the Join above, but the caller's action writes each
        /// non-null element, which allows custom formatting; a null action is rejected before
        /// enumeration starts.
        /// </summary>
        public static StringBuilder Join<T>(this StringBuilder stringBuilder, string separator, System.Collections.Generic.IEnumerable<T> values, Action<StringBuilder, T> action) {
            if (stringBuilder == null) {
                throw new ArgumentNullException(nameof(stringBuilder));
            } else if (values == null) {
                throw new ArgumentNullException(nameof(values));
            } else if (action == null) {
                throw new ArgumentNullException(nameof(action));
            }

            using (var e = values.GetEnumerator()) {
                if (!e.MoveNext()) {
                    return stringBuilder;
                }

                if (e.Current != null) {
                    action.Invoke(stringBuilder, e.Current);
                }

                while (e.MoveNext()) {
                    if (separator != null) {
                        stringBuilder.Append(separator);
                    }
                    if (e.Current != null) {
                        action.Invoke(stringBuilder, e.Current);
                    }
                }
            }

            return stringBuilder;
        }

        internal const string EllipsisString = "...";

        /// <summary>
        /// The limit counts the whole builder, including any text already in it before the call.
        /// Example: empty builder, values "alpha", "beta", "gamma", separator ", ", length 8. After
        /// "alpha" the length is 5, so the check passes and ", beta" brings it to 11. The next
        /// check then stops the loop, and trimming yields "alpha...".
        /// </summary>
        public static StringBuilder JoinAndTrimWithEllipses<T>(this StringBuilder stringBuilder, string separator, int length, System.Collections.Generic.IEnumerable<T> values, Action<StringBuilder, T> action = null) {
            if (stringBuilder == null) {
                throw new ArgumentNullException(nameof(stringBuilder));
            } else if (values == null) {
                throw new ArgumentNullException(nameof(values));
            }
            
            using (var e = values.GetEnumerator()) {
                if (!e.MoveNext()) {
                    return stringBuilder;
                }

                if (e.Current != null) {
                    if (action == null) {
                        stringBuilder.Append(e.Current);
                    } else {
                        action.Invoke(stringBuilder, e.Current);
                    }
                }
                
                while (e.MoveNext()) {
                    // Checking before each later element stops enumeration once the limit is
                    // reached, so the rest of a long sequence is never read. The last element
                    // added may overshoot the limit and is trimmed.
                    if (stringBuilder.Length >= length) {
                        return stringBuilder.TrimWithEllipsis(length);
                    }
                    if (separator != null) {
                        stringBuilder.Append(separator);
                    }
                    if (e.Current != null)
                    {
                        if (action == null)
                        {
                            stringBuilder.Append(e.Current);
                        }
                        else
                        {
                            action.Invoke(stringBuilder, e.Current);
                        }
                    }
                }
            }

            // Also reached when the sequence runs out below the limit, in which case trimming
            // leaves the builder as is; an empty sequence returns earlier without checking length.
            return stringBuilder.TrimWithEllipsis(length);
        }

        public static StringBuilder TrimWithEllipsis(this StringBuilder stringBuilder, int length) {
            if (length <= 0) {
                throw new ArgumentOutOfRangeException(nameof(length), length, "value should be greater than 0");
            }

            if (stringBuilder.Length <= length) {
                return stringBuilder;
            }

            // With length 3 or less, no original text fits beside the ellipsis, so the content is
            // discarded and only EllipsisString.Cut(length) remains.
            if (length <= EllipsisString.Length) {
                stringBuilder.Clear();
                stringBuilder.Append(EllipsisString.Cut(length));
                return stringBuilder;
            }

            // Keeps the first length minus 3 characters and replaces the rest with the ellipsis,
            // so the result is exactly length long. Example: Length 10 and length 6 give Remove(3,
            // 7), which leaves 3 characters, and "..." brings the total to 6.
            var removeNum = stringBuilder.Length - length;
            stringBuilder.Remove(length - EllipsisString.Length, removeNum + EllipsisString.Length);
            stringBuilder.Append(EllipsisString);
            return stringBuilder;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static StringBuilder ClearOrNew(this StringBuilder stringBuilder) {
            // As an extension method this can be called on a null reference; a non-null builder is
            // cleared and the same instance is returned.
            return stringBuilder != null 
                ? stringBuilder.Clear()
                : new StringBuilder();
        }
    }
}
