/*
 * Two TMP_InputValidator subclasses, each called once per typed character. Each appends an
 * accepted character to the text itself, advances the caret and returns the character, or returns
 * char 0 to reject it. One accepts digits only; the other lays digits out as "(ddd) ddd-dddd",
 * inserting the bracket, space and dash according to the current text length.
 */
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Text Mesh Pro 'Input Field' Custom Validator used to restrict character inputs to 0 through 9.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            // Returning char 0 rejects the character and leaves text and pos unchanged.
            return (char)0;
        }
    }

    /// <summary>
    /// Text Mesh Pro 'Input Field' Custom Validator for formating phone numbers as "(555) 123-3456"
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Non-digits are rejected before text or pos is touched.
            if (ch < '0' || ch > '9') return (char)0;

            int length = text.Length;
            // Text is only appended when i equals the current length, so the case for that length
            // decides what is added, and pos ends with that case's value. For "(12" (length 3),
            // case 3 appends "3) " to give "(123) " and sets pos to 6.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0: { if (i == length) text = "(" + ch; pos = 2; continue; }
                    case 1: { if (i == length) text += ch; pos = 2; continue; }
                    case 2: { if (i == length) text += ch; pos = 3; continue; }
                    case 3: { if (i == length) text += ch + ") "; pos = 6; continue; }
                    // Case 4 handles text that stops at "(123", adding the missing ") " before the
                    // digit.
                    case 4: { if (i == length) text += ") " + ch; pos = 7; continue; }
                    case 5: { if (i == length) text += " " + ch; pos = 7; continue; }
                    case 6: { if (i == length) text += ch; pos = 7; continue; }
                    case 7: { if (i == length) text += ch; pos = 8; continue; }
                    case 8: { if (i == length) text += ch + "-"; pos = 10; continue; }
                    case 9: { if (i == length) text += "-" + ch; pos = 11; continue; }
                    case 10: { if (i == length) text += ch; pos = 11; continue; }
                    case 11: { if (i == length) text += ch; pos = 12; continue; }
                    case 12: { if (i == length) text += ch; pos = 13; continue; }
                    // With 14 or more characters no case appends anything, yet the digit is still
                    // returned after the loop.
                    case 13: { if (i == length) text += ch; pos = 14; continue; }
                }
            }

            return ch;
        }
    }
}
