/*
 * Checks that DivideByThree equals integer division for 0 to 100. The assembly attribute runs
 * every test serially because they share static game state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameManagerTests
{
    [Fact]
    public void DivideByThreeGivesTheWholeQuotient()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        for (int n = 0; n <= 100; n++)
        {
            Assert.Equal(n / 3, manager.DivideByThree(n));
        }
    }
}
