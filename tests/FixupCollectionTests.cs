/*
 * Checks that FixupCollection keeps one copy of an item added twice, and that Clear empties it by
 * raising a separate Remove event for each item, in order, rather than a single Reset.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Entity_Framework_Playspace;
using Xunit;

public class FixupCollectionTests
{
    [Fact]
    public void HoldsNoDuplicateAndClearsWithOneRemovePerItem()
    {
        var collection = new FixupCollection<string> { "a", "a", "b" };
        var removed = new List<object>();
        collection.CollectionChanged += (sender, e) =>
        {
            Assert.Equal(NotifyCollectionChangedAction.Remove, e.Action);
            removed.AddRange(e.OldItems.Cast<object>());
        };
        Assert.Equal(new[] { "a", "b" }, collection);
        collection.Clear();
        Assert.Empty(collection);
        Assert.Equal(new object[] { "a", "b" }, removed);
    }
}
