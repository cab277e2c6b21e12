/*
 * Keeps a static Unix-epoch DateTime, built once in the static constructor, with its Kind left
 * Unspecified.
 */
using System;

namespace Zendelix.Services
{
    public static class DateTimeExtensions
    {
        private static DateTime Jan1st1970;

        static DateTimeExtensions()
        {
            DateTimeExtensions.Jan1st1970 = new DateTime(1970, 1, 1);
        }
    }
}
