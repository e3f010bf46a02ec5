/*
 * Holds every LevelData asset found under Resources "Levels/", sorted by Number. It answers
 * queries for the level count, the levels of one difficulty, a level by its number, and coin
 * totals. A level counts as a coin when it is mastered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class PlayerData
{

    static LevelData[] levels;

    /// <summary>
    /// A static constructor runs once, on the first access to PlayerData. The sort puts the array
    /// in Number order, and GetLevelByNumber depends on that order.
    /// </summary>
    static PlayerData()
    {
        levels = Resources.LoadAll<LevelData>("Levels/");
        Array.Sort(levels, (LevelData item1, LevelData item2) => { return item1.Number.CompareTo(item2.Number); });
    }
    public static int TotalLevels
    {
        get
        {
            return levels.Length;
        }
    }

    /// <summary>
    /// Builds a new array on each call. It keeps Number order and is empty when no level has that
    /// difficulty.
    /// </summary>
    public static LevelData[] GetLevelsByDifficulty(LevelData.LevelDifficulty difficulty)
    {
        List<LevelData> _levels = new List<LevelData>();
        foreach (var item in levels)
        {
            if (item.Difficulty == difficulty)
            {
                _levels.Add(item);
            }
        }
        return _levels.ToArray();
    }

    /// <summary>
    /// Numbers are 1-based: number 1 gives levels[0]. This holds only when the numbers run from 1
    /// without gaps. A number outside 1..TotalLevels throws IndexOutOfRangeException.
    /// </summary>
    public static LevelData GetLevelByNumber(int number)
    {
        return levels[number - 1];
    }

    /// <summary>
    /// Gives one coin per mastered level, so 3 mastered levels out of 10 gives 3.
    /// </summary>
    public static int GetTotalCoins()
    {
        int coins = 0;
        foreach (var item in levels)
        {
            if (item.isMastered)
            {
                coins++;
            }
        }
        return coins;
    }

    public static int GetCoinsByDifficulty(LevelData.LevelDifficulty difficulty)
    {
        int coins = 0;
        foreach (var item in levels)
        {
            if (item.Difficulty == difficulty && item.isMastered)
            {
                coins++;
            }
        }
        return coins;
    }
}
