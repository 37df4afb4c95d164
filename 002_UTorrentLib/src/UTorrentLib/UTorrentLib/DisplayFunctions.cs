/*
 * Turns a byte count into a short label by dividing by 1024 until it fits, then truncating to one
 * decimal; for example, 1536 becomes 1.5Kb.
 */
using System;

namespace UTorrentLib
{
    internal static class DisplayFunctions
    {
        public static String FormatSize(Int64 size)
        {
            Int32 Denominator = 0;
            float fSize = size;

            while (fSize > 1024)
            {
                fSize /= 1024;
                Denominator++;
            }

            decimal dSize = (decimal)fSize;
            dSize = Math.Truncate(dSize * 10) / 10;
            return dSize.ToString() + ((SizeMods)Denominator).ToString();
        }
    }
}
