/*
 * Random integers including both ends: (1, 2) yields 1 or 2.
 */
using System;

namespace Obsalin.Shared;

public class RandomGenerator
{
    private static readonly Random Random = new();

    /// <summary>Both ends are included.</summary>
    public int RandomNumber(int min, int max) => Random.Next(min, max + 1);
}
