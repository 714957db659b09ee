/*
 * Checks that sorting a list of GAB items with the default comparison puts the earlier
 * BroadcastDate first, even though the later item was added first.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace RalriZo
{
    public class GABTests
    {
        [Fact]
        public void SortOrdersPodcastsByBroadcastDate()
        {
            GAB later = new GAB { Title = "A", BroadcastDate = new DateTime(2018, 3, 12) };
            GAB earlier = new GAB { Title = "B", BroadcastDate = new DateTime(2018, 3, 5) };
            List<GAB> list = new List<GAB> { later, earlier };

            list.Sort();

            Assert.Same(earlier, list[0]);
            Assert.Same(later, list[1]);
        }
    }
}
