/*
 * Checks that the match-end event is raised once summed frame times pass the configured game time,
 * rebuilding the singletons for each case.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimeManagerTests
{
    private static int EndsAfter(float parGameTime, params float[] parFrames)
    {
        // Recreating both singletons gives each call a fresh timer and listener list.
        EventManager.Create();
        TimeManager.Create();
        TimeManager.Instance().Initialize(parGameTime);
        int endCount = 0;
        EventManager.Instance().EndMatch.AddListener(() => ++endCount);
        EventManager.Instance().StartMatch.Invoke();
        foreach (float frame in parFrames)
            TimeManager.Instance().UpdateTimer(frame);
        return endCount;
    }

    [Fact]
    public void MatchEndsOnceTheGameTimeHasPassed()
    {
        Assert.Equal(0, EndsAfter(2f, 1f, 0.9f));
        // 1 + 0.9 + 0.2 = 2.1 passes 2, so exactly one end event.
        Assert.Equal(1, EndsAfter(2f, 1f, 0.9f, 0.2f));
        Assert.Equal(0, EndsAfter(-1f, 1000f, 1000f));
    }
}
