/*
 * Checks Couple<string> equality and hashing: the same items in the same order match, swapped
 * items differ, two all-null couples are equal, and ToString quotes both items.
 */
using EvsaZa.Util.BasicStructures;
using Xunit;

namespace EvsaZa.Tests
{
    public class CoupleTests
    {
        [Fact]
        public void EqualityHashCodeAndToString()
        {
            Couple<string> couple = new Couple<string>("1", "2");
            Couple<string> same = new Couple<string>("1", "2");
            Couple<string> swapped = new Couple<string>("2", "1");

            Assert.True(couple.Equals(same));
            Assert.Equal(couple.GetHashCode(), same.GetHashCode());
            Assert.False(couple.Equals(swapped));
            // Hash codes depend on item order, so swapping the items must change them.
            Assert.NotEqual(couple.GetHashCode(), swapped.GetHashCode());
            Assert.True(new Couple<string>(null, null).Equals(new Couple<string>(null, null)));
            Assert.Equal("Couple: ('1';'2')", couple.ToString());
        }
    }
}
