/*
 * Decides whether a key press would leave a text box holding a number. It turns the key into the
 * character it would add, appends that to the current text, and tries to parse the result as a
 * double. It only answers for that key and never changes the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StockManager
{
    public class InputValidator
    {
        /// <summary>
        /// Checks the text as if the character were typed at the end, wherever the caret is.
        /// Example: text "12" with Key.Decimal gives "12.", which parses, so the result is true;
        /// text "12." with Key.Decimal gives "12..", which fails, so the result is false.
        /// </summary>
        public static bool IsDouble(TextBox textBox, Key newKey)
        {
            // Every key listed with no assignment, and every key with no case at all, leaves this
            // empty, so only the existing text is tested. For example, Back on the text "1.5"
            // returns true.
            string key = string.Empty;
            switch (newKey)
            {
                case Key.NumPad0: key = "0"; break;
                case Key.NumPad1: key = "1"; break;
                case Key.NumPad2: key = "2"; break;
                case Key.NumPad3: key = "3"; break;
                case Key.NumPad4: key = "4"; break;
                case Key.NumPad5: key = "5"; break;
                case Key.NumPad6: key = "6"; break;
                case Key.NumPad7: key = "7"; break;
                case Key.NumPad8: key = "8"; break;
                case Key.NumPad9: key = "9"; break;
                case Key.D0: key = "0"; break;
                case Key.D1: key = "1"; break;
                case Key.D2: key = "2"; break;
                case Key.D3: key = "3"; break;
                case Key.D4: key = "4"; break;
                case Key.D5: key = "5"; break;
                case Key.D6: key = "6"; break;
                case Key.D7: key = "7"; break;
                case Key.D8: key = "8"; break;
                case Key.D9: key = "9"; break;
                // Letters map to their upper-case character whatever the Shift state, so they
                // normally make the text unparseable and return false.
                case Key.A: key = "A"; break;
                case Key.B: key = "B"; break;
                case Key.C: key = "C"; break;
                case Key.D: key = "D"; break;
                case Key.E: key = "E"; break;
                case Key.F: key = "F"; break;
                case Key.G: key = "G"; break;
                case Key.H: key = "H"; break;
                case Key.I: key = "I"; break;
                case Key.J: key = "J"; break;
                case Key.K: key = "K"; break;
                case Key.L: key = "L"; break;
                case Key.M: key = "M"; break;
                case Key.N: key = "N"; break;
                case Key.O: key = "O"; break;
                case Key.P: key = "P"; break;
                case Key.Q: key = "Q"; break;
                case Key.R: key = "R"; break;
                case Key.S: key = "S"; break;
                case Key.T: key = "T"; break;
                case Key.U: key = "U"; break;
                case Key.V: key = "V"; break;
                case Key.W: key = "W"; break;
                case Key.X: key = "X"; break;
                case Key.Y: key = "Y"; break;
                case Key.Z: key = "Z"; break;
                case Key.Space: key = " "; break;
                case Key.None: break;
                case Key.Back: break;
                case Key.Tab: break;
                case Key.Enter: break;
                case Key.Shift: break;
                case Key.Ctrl: break;
                case Key.Alt: break;
                case Key.CapsLock: break;
                case Key.Escape: break;
                case Key.PageUp: break;
                case Key.PageDown: break;
                case Key.End: break;
                case Key.Home: break;
                case Key.Left: break;
                case Key.Up: break;
                case Key.Right: break;
                case Key.Down: break;
                case Key.Insert: break;
                case Key.Delete: break;
                case Key.F1: break;
                case Key.F2: break;
                case Key.F3: break;
                case Key.F4: break;
                case Key.F5: break;
                case Key.F6: break;
                case Key.F7: break;
                case Key.F8: break;
                case Key.F9: break;
                case Key.F10: break;
                case Key.F11: break;
                case Key.F12: break;
                case Key.Subtract: key = "-"; break;
                case Key.Decimal: key = "."; break;
                case Key.Add: key = "+"; break;
                case Key.Divide: key = "/"; break;
                case Key.Multiply: key = "*"; break;
                case Key.Unknown: break;                
            }

            string input = textBox.Text + key;
            // An empty or all-blank result counts as valid, so the box can be cleared or start
            // empty. A lone Space on empty text also passes here.
            if (string.IsNullOrWhiteSpace(input))
                return true;

            // TryParse with no format arguments uses the current culture, so whether "." is
            // accepted as the decimal point depends on the device's settings.
            double number;
            return double.TryParse(input, out number);
        }     
    }
}
