/*
 * Checks Ability.CheckParam on a bare component: table values, percent growth per level, negative
 * levels read as level 0, an unknown shop number giving 0, and the first of two entries with the
 * same number winning.
 */
using UnityEngine;
using Xunit;

public class AbilityTests
{
    /// <summary>
    /// levelByTable is set only when a table is given, so Param(1, 8, 10) takes the percent path.
    /// </summary>
    static Ability.Posib Param(int number, int baseValue, int persentAdd, params int[] table) => new Ability.Posib
    {
        numberPeremInShop = number, baseValue = baseValue, persentAdd = persentAdd,
        valuePerLevelPersent = table, levelByTable = table.Length > 0
    };

    [Fact]
    public void CheckParam_ByTableOrPercent_NegativeLevelAsZero_UnknownIsZero_FirstMatchWins()
    {
        var ability = new GameObject("Ability").AddComponent<Ability>();
        ability.abilitys = new[] { Param(0, 15, 0, 100, 110, 125), Param(1, 8, 10), Param(1, 99, 50) };

        Assert.Equal(16f, ability.CheckParam(0, 1));
        Assert.Equal(18f, ability.CheckParam(0, 2));
        Assert.Equal(15f, ability.CheckParam(0, -3));
        // 8 grown 10% a level for 3 levels is 8 × 1.3 = 10.4, compared to 3 places.
        Assert.Equal(10.4f, ability.CheckParam(1, 3), 3);
        Assert.Equal(8f, ability.CheckParam(1, -1));
        Assert.Equal(0f, ability.CheckParam(2, 1));
    }
}
