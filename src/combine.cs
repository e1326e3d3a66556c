/*
 * Turns a two-dimensional string array of observation fields into display text, reading every
 * value from column 1 of a fixed row. getarray yields fifteen "Label:\nvalue" entries, and
 * combinetostr yields one string of thirteen "Label: value" lines. sys picks the rows: "f" reads
 * rows 13, 25, 28 and 31 for temperature, dewpoint, heat index and wind chill, and any other value
 * reads the next row of each (14, 26, 29, 32). Both results live in fields, so each call
 * overwrites what the previous call returned.
 */
using System;

namespace weather
{
    public class combine
    {
        /// <summary>
        /// getarray returns this array by reference, so a caller holding an earlier result sees its
        /// entries replaced by the next call.
        /// </summary>
        private string[] combined = new string[15];
        private string comstring = "";

        /// <summary>
        /// arr needs at least 34 rows and 2 columns, or an IndexOutOfRangeException is thrown. sys
        /// must not be null, and the comparison with "f" is case-sensitive, so "F" takes the else
        /// branch.
        /// </summary>
        public string[] getarray(string[,] arr, string sys)
        {
            if (sys.Equals("f"))
            {
                // Each entry is built in three steps: label, then ":\n", then the value. If
                // arr[11,1] is "Clear", combined[0] ends as "Weather:\nClear", and a null value
                // leaves only the label and separator.
                combined[0] = "Weather";
                combined[0] = combined[0] + ":\n";
                combined[0] = combined[0] + arr[11,1];
                // Temperature reads row 13 here and row 14 in the else branch; it is one of the
                // four rows that depend on sys.
                combined[1] = "Temperature";
                combined[1] = combined[1] + ":\n";
                combined[1] = combined[1] + arr[13, 1];
                combined[2] = "Humidity";
                combined[2] = combined[2] + ":\n";
                combined[2] = combined[2] + arr[15, 1];
                combined[3] = "Wind Strength";
                combined[3] = combined[3] + ":\n";
                combined[3] = combined[3] + arr[16, 1];
                combined[4] = "Wind Direction";
                combined[4] = combined[4] + ":\n";
                combined[4] = combined[4] + arr[17, 1];
                combined[5] = "Wind Degrees";
                combined[5] = combined[5] + ":\n";
                combined[5] = combined[5] + arr[18, 1];
                combined[6] = "Wind Speed";
                combined[6] = combined[6] + ":\n";
                combined[6] = combined[6] + arr[19, 1];
                combined[7] = "Wind Gust Speed";
                combined[7] = combined[7] + ":\n";
                combined[7] = combined[7] + arr[20, 1];
                combined[8] = "Air Pressure";
                combined[8] = combined[8] + ":\n";
                combined[8] = combined[8] + arr[21, 1];
                // Rows 21, 22 and 23 all feed pressure fields. Only getarray shows rows 22 and 23;
                // combinetostr leaves them out.
                combined[9] = "Air Pressure mb";
                combined[9] = combined[9] + ":\n";
                combined[9] = combined[9] + arr[22, 1];
                combined[10] = "Pressure inches";
                combined[10] = combined[10] + ":\n";
                combined[10] = combined[10] + arr[23, 1];
                // Dewpoint, heat index and wind chill come from rows 25, 28 and 31 here, and from
                // the next row of each (26, 29, 32) in the else branch.
                combined[11] = "Dewpoint";
                combined[11] = combined[11] + ":\n";
                combined[11] = combined[11] + arr[25, 1];
                combined[12] = "Heat Index";
                combined[12] = combined[12] + ":\n";
                combined[12] = combined[12] + arr[28, 1];
                combined[13] = "Wind Chill";
                combined[13] = combined[13] + ":\n";
                combined[13] = combined[13] + arr[31, 1];
                // Visibility reads row 33 on both branches, the highest row this class uses.
                combined[14] = "Visibility";
                combined[14] = combined[14] + ":\n";
                combined[14] = combined[14] + arr[33, 1];
            }
            else
            {
                // Uses the same fifteen labels in the same order as above, so callers can index
                // the result the same way whatever sys is.
                combined[0] = "Weather";
                combined[0] = combined[0] + ":\n";
                combined[0] = combined[0] + arr[11, 1];
                combined[1] = "Temperature";
                combined[1] = combined[1] + ":\n";
                combined[1] = combined[1] + arr[14, 1];
                combined[2] = "Humidity";
                combined[2] = combined[2] + ":\n";
                combined[2] = combined[2] + arr[15, 1];
                combined[3] = "Wind Strength";
                combined[3] = combined[3] + ":\n";
                combined[3] = combined[3] + arr[16, 1];
                combined[4] = "Wind Direction";
                combined[4] = combined[4] + ":\n";
                combined[4] = combined[4] + arr[17, 1];
                combined[5] = "Wind Degrees";
                combined[5] = combined[5] + ":\n";
                combined[5] = combined[5] + arr[18, 1];
                combined[6] = "Wind Speed";
                combined[6] = combined[6] + ":\n";
                combined[6] = combined[6] + arr[19, 1];
                combined[7] = "Wind Gust Speed";
                combined[7] = combined[7] + ":\n";
                combined[7] = combined[7] + arr[20, 1];
                combined[8] = "Air Pressure";
                combined[8] = combined[8] + ":\n";
                combined[8] = combined[8] + arr[21, 1];
                combined[9] = "Air Pressure mb";
                combined[9] = combined[9] + ":\n";
                combined[9] = combined[9] + arr[22, 1];
                combined[10] = "Pressure inches";
                combined[10] = combined[10] + ":\n";
                combined[10] = combined[10] + arr[23, 1];
                combined[11] = "Dewpoint";
                combined[11] = combined[11] + ":\n";
                combined[11] = combined[11] + arr[26, 1];
                combined[12] = "Heat Index";
                combined[12] = combined[12] + ":\n";
                combined[12] = combined[12] + arr[29, 1];
                combined[13] = "Wind Chill";
                combined[13] = combined[13] + ":\n";
                combined[13] = combined[13] + arr[32, 1];
                combined[14] = "Visibility";
                combined[14] = combined[14] + ":\n";
                combined[14] = combined[14] + arr[33, 1];
            }
            return combined;
            
            
        }
        /// <summary>
        /// Builds one string from the same rows as getarray, minus the mb and inches pressure
        /// fields, which gives thirteen lines with label and value on the same line.
        /// </summary>
        public string combinetostr(string[,] arr, string sys)
        {
            if (sys.Equals("f"))
            {
                // Plain assignment starts the string afresh, dropping the text from the previous
                // call.
                comstring = "Weather: " + arr[11, 1] + "\n";
                comstring = comstring + "Temperature: " + arr[13, 1] + "\n";
                comstring = comstring + "Humidity: " + arr[15, 1] + "\n";
                comstring = comstring + "Wind Strength: " + arr[16, 1] + "\n";
                comstring = comstring + "Wind Direction: " + arr[17, 1] + "\n";
                comstring = comstring + "Wind Degrees: " + arr[18, 1] + "\n";
                comstring = comstring + "Wind Speed: " + arr[19, 1] + "\n";
                comstring = comstring + "Wind Gust Speed: " + arr[20, 1] + "\n";
                comstring = comstring + "Air Pressure: " + arr[21, 1] + "\n";
                comstring = comstring + "Dewpoint: " + arr[25, 1] + "\n";
                comstring = comstring + "Heat Index: " + arr[28, 1] + "\n";
                comstring = comstring + "Wind Chill: " + arr[31, 1] + "\n";
                // The last line has no trailing newline; with arr[33,1] = "10.00" the string ends
                // in "Visibility: 10.00".
                comstring = comstring + "Visibility: " + arr[33, 1];
            }
            else
            {
                comstring = "Weather: " + arr[11, 1] + "\n";
                comstring = comstring + "Temperature: " + arr[14, 1] + "\n";
                comstring = comstring + "Humidity: " + arr[15, 1] + "\n";
                comstring = comstring + "Wind Strength: " + arr[16, 1] + "\n";
                comstring = comstring + "Wind Direction: " + arr[17, 1] + "\n";
                comstring = comstring + "Wind Degrees: " + arr[18, 1] + "\n";
                comstring = comstring + "Wind Speed: " + arr[19, 1] + "\n";
                comstring = comstring + "Wind Gust Speed: " + arr[20, 1] + "\n";
                comstring = comstring + "Air Pressure: " + arr[21, 1] + "\n";
                comstring = comstring + "Dewpoint: " + arr[26, 1] + "\n";
                comstring = comstring + "Heat Index: " + arr[29, 1] + "\n";
                comstring = comstring + "Wind Chill: " + arr[32, 1] + "\n";
                comstring = comstring + "Visibility: " + arr[33, 1];
            }

            return comstring;
        }

    }
}
