/*
 * Adds a Round extension for double that forwards to Math.Round, which rounds midpoints to even:
 * 2.5.Round(0) is 2 and 3.5.Round(0) is 4.
 */
using System;

namespace TeklaClient
{
    public static class Extensions
    {
        public static double Round(this double value, int digits)
        {
            return Math.Round(value, digits);
        }
    }
}
