/*
 * Unit tests for the axData containers: a list and a key-selecting dictionary filled from a binary
 * stream, a level list looked up by index, and store items finding their parent by row id. Each
 * test builds its input in memory and checks the results directly.
 */
using System;
using System.IO;
using axData;
using RevitApiDLL;
using Xunit;

public class AxDataTests
{
    /// <summary>
    /// The first value doubles as the count prefix that LoadFromStream reads before calling the
    /// item delegate once per item.
    /// </summary>
    static BinaryReader Ints(params int[] values)
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        foreach (var v in values) writer.Write(v);
        // Rewinding is required, because after writing the stream sits at its end and the first
        // read would fail.
        stream.Position = 0;
        return new BinaryReader(stream);
    }

    [Fact]
    public void ListLoadsCountItemsAfterTheOnesItHoldsAndClears()
    {
        var list = new DataList<int> { 7 };
        var reader = Ints(3, 10, 20, 30);
        // The count 3 is consumed first and returned. The delegate then reads 10, 20 and 30, which
        // are appended after the 7 already held rather than replacing it.
        Assert.Equal(3, list.LoadFromStream(reader, "L", 0, i => reader.ReadInt32()));
        Assert.Equal(new[] { 7, 10, 20, 30 }, list);
        // Add returns the new item's index: 4, in what is now a five-item list.
        Assert.Equal(4, list.Add(40));
        list.Clear();
        Assert.Empty(list);
    }

    [Fact]
    public void DictionaryKeysItemsByTheirOwnKeyAndRefusesARepeatedKey()
    {
        // The key is value / 10, so 10 is stored under 1 and 30 under 3. Adding 11 also yields key
        // 1, which must throw.
        var store = new DataDictionary<int>(v => v / 10);
        var reader = Ints(2, 10, 30);
        store.LoadFromStream(reader, "D", 0, i => reader.ReadInt32());
        Assert.Equal(30, store[3]);
        Assert.Throws<ArgumentException>(() => store.Add(11));
    }

    [Theory]
    [InlineData(2, "L2")]
    [InlineData(0, "Base")]
    [InlineData(-1, "Base")]
    [InlineData(3, "Base")]
    public void LevelIndexOutsideTheListGivesTheBaseLevel(int index, string name)
    {
        // Index 2 is L2 and index 0 is Base itself; -1 and 3 fall outside 0..2 and must also give
        // Base.
        var levels = new AxLevelList { new AxLevelData("Base", 0), new AxLevelData("L1", 3), new AxLevelData("L2", 6) };
        Assert.Equal(name, levels.FindByIndex(index).Name);
    }

    [Fact]
    public void StoreItemFindsItsParentThroughTheRowIdInItsHead()
    {
        var store = new Store<string>();
        // No add call is made: the test relies on the constructor putting the item under the given
        // row id, since GetItem(2) finds it.
        new StoreItem<string>(store, 1).Data = "root";
        new StoreItem<string>(store, 2) { Data = "child" }.Head.ParentRID = 1;
        Assert.Equal("root", store.GetItem(2).Parent.Data);
        // Row id 3 was never created, so the lookup gives null rather than throwing.
        Assert.Null(store.GetItem(3));
    }
}
