namespace EvsaZa.Common.Types
{
    /// <summary>
    /// Contains an assortment of static functions for formatting and working with <see cref="string"/> objects.
    /// </summary>
    public static class String2
    {
        /// <summary>
        /// Returns <see cref="value"/> as a string padded with leading zeros to at least <see cref="digits"/> digits.
        /// </summary>
        public static string FormatInteger(int value, int digits)
        {
            return value.ToString("D" + digits);
        }
    }
}
