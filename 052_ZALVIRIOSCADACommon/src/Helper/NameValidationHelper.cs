/*
 * Static checks decide whether strings are acceptable as object names, database column names,
 * ASCII database identifiers or passwords, and whether a name is reserved. Each check walks the
 * string once and returns false at the first character or length rule it breaks. Null or empty
 * input returns false. IsOracleTableSpaceName passes to IsValidDbName with an 8-character cap.
 * IsKeyword reads the lazily built Keywords list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public class NameValidationHelper
    {
        private static List<string> _keywords;
        public static bool IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Lower-casing before classification means most upper-case input is tested as
            // LowercaseLetter. Only the local copy changes, not the caller's string.
            name = name.ToLower();
            // Weighted length: each OtherLetter character, such as a CJK ideograph, costs 8, and
            // every other character costs 1. With the 200 limit, 25 ideographs give 200 and pass,
            // while a 26th makes 208 and fails. A plain ASCII name may have up to 200 characters.
            short length = 0;
            for (int i = 0; i < name.Length; i++)
            {
                var cat = char.GetUnicodeCategory(name[i]);

                if (cat == UnicodeCategory.OtherLetter)
                {
                    length += 8;
                }
                else
                {
                    length += 1;
                }

                bool isFirstCharter = cat == UnicodeCategory.LowercaseLetter ||
                    cat == UnicodeCategory.UppercaseLetter ||
                    cat == UnicodeCategory.TitlecaseLetter ||
                    cat == UnicodeCategory.OtherLetter ||
                    cat == UnicodeCategory.LetterNumber;

                // After the first position, combining marks, modifier letters, decimal digits and
                // the underscore are also allowed. A name therefore cannot start with a digit or
                // an underscore.
                bool isOtherCharter =
                            cat == UnicodeCategory.NonSpacingMark ||
                            cat == UnicodeCategory.SpacingCombiningMark ||
                            cat == UnicodeCategory.ModifierLetter ||
                            cat == UnicodeCategory.DecimalDigitNumber ||
                            name[i] == '_';

                // The check runs inside the loop, so an over-long name is rejected as soon as the
                // running weight passes 200.
                if (length > 200)
                {
                    return false;
                }

                if (i == 0) // Fist charter
                {
                    if (!isFirstCharter)
                    {
                        return false;
                    }
                }
                else // Other
                {
                    if (!isFirstCharter && !isOtherCharter)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool IsValidDatabaseColumnName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // This limit counts UTF-16 chars without the weighting used by IsValidName.
            if (name.Length > 64)
            {
                return false;
            }

            for (int i = 0; i < name.Length; i++)
            {
                var cat = char.GetUnicodeCategory(name[i]);

                // Only cased letters count here, so an ideograph (OtherLetter) is rejected at any
                // position in a column name.
                bool isFirstCharter = cat == UnicodeCategory.LowercaseLetter ||
                    cat == UnicodeCategory.UppercaseLetter;

                bool isOtherCharter =
                            cat == UnicodeCategory.NonSpacingMark ||
                            cat == UnicodeCategory.SpacingCombiningMark ||
                            cat == UnicodeCategory.ModifierLetter ||
                            cat == UnicodeCategory.DecimalDigitNumber ||
                            name[i] == '_';
                if (i == 0) // Fist charter
                {
                    if (!isFirstCharter)
                    {
                        return false;
                    }
                }
                else // Other
                {
                    if (!isFirstCharter && !isOtherCharter)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool IsOracleTableSpaceName(string name)
        {
            return IsValidDbName(name, 8);
        }

        /// <summary>
        /// ASCII-only identifier check: the first character must be A-Z or a-z, the rest letters,
        /// digits 0-9 or underscore, and the length 1 to maxLength. For example, "ts_01" passes and
        /// "1ts" fails at index 0.
        /// </summary>
        public static bool IsValidDbName(string name, int maxLength)
        {
            if (string.IsNullOrEmpty(name) || name.Length > maxLength)
                return false;

            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                if (i == 0)
                {
                    if (!(c >= 'A' && c <= 'Z') && !(c >= 'a' && c <= 'z'))
                        return false;
                }

                if (!(c >= '0' && c <= '9') && !(c >= 'A' && c <= 'Z') && !(c >= 'a' && c <= 'z') && c != '_')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match against Keywords, so "tag" is not treated as the reserved
        /// "Tag".
        /// </summary>
        public static bool IsKeyword(string name)
        {
            return Keywords.Contains(name);
        }

        public static bool IsValidPassword(string password, int minLength = 0)
        {
            if (string.IsNullOrEmpty(password) || password.Length < minLength)
            {
                return false;
            }

            // Only ASCII letters, digits and the punctuation in the character class, including
            // space, are accepted. minLength 6 builds the quantifier {6,}, while minLength 0 or
            // less needs at least one character.
            string pattern = minLength <= 0 ? $@"^[A-Za-z0-9./\|_@\-\+#? :]+$" : $@"^[A-Za-z0-9./\|_@\-\+#? :]{{{minLength},}}$";
            return Regex.IsMatch(password, pattern);
        }

        public static List<string> Keywords
        {
            get
            {
                // Built on first access and then returned as the same list instance, so entries a
                // caller adds also affect IsKeyword.
                if (_keywords == null)
                {
                    _keywords = new List<string>();
                    _keywords.Add("IO");
                    _keywords.Add("Tag");
                    _keywords.Add("Alarm");
                    _keywords.Add("DataService");
                    _keywords.Add("NetService");
                }
                return _keywords;
            }
        }
    }
}
