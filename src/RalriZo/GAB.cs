/*
 * Stores a broadcast item's details and orders items by broadcast date, earliest first.
 */
using System;


namespace RalriZo
{
    public class GAB : IComparable
    {
        public string URL = "";
        public string Title = "";
        public string Description = "";
        public DateTime BroadcastDate;

        public int CompareTo(object obj)
        {
            // A non-GAB argument throws InvalidCastException.
            GAB compareGAB = (GAB)obj;
            return BroadcastDate.CompareTo(compareGAB.BroadcastDate);
        }
    }
}
