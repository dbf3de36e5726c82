/*
 * Pins the story rules under the jobs, either by calling DataManager directly or by driving a
 * story. Finishing a set's third story changes the set locks. Saved progress decides the lock of a
 * set added back at load. Spoken text is split into sentences, with replacements for whole words
 * only. Pause, Stop and page turning by hand behave as expected at their edges.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: set unlocking, the spoken text, pause, stop and turning pages.</summary>
public class RuleTests
{
    [Fact]
    public void TheThirdFinishedStoryOfASetOpensTheNextSet()
    {
        // Calling loadStory(i) and then CheckSetComplete counts as finishing story i.
        // storySet[1].locked stays false for the first two stories, turns true after the third,
        // and storySet[2] stays false.
        Game.Start();
        for (int i = 0; i < 3; i++)
        {
            Assert.False(DataManager.INSTANCE.STORY_CONFIG.storySet[1].locked);
            DataManager.INSTANCE.loadStory(i);
            DataManager.INSTANCE.CheckSetComplete();
        }
        Assert.True(DataManager.INSTANCE.STORY_CONFIG.storySet[1].locked);
        Assert.False(DataManager.INSTANCE.STORY_CONFIG.storySet[2].locked);
        // With every set saved as locked, finishing stories 6 to 8 is expected to flag the ninth
        // book as done.
        Game.SaveConfig(c => c.storySet.ForEach(s => s.locked = true));
        Game.Start(true);
        for (int i = 6; i < 9; i++)
        {
            DataManager.INSTANCE.loadStory(i);
            DataManager.INSTANCE.CheckSetComplete();
        }
        Assert.True(DataManager.INSTANCE.CheckStoryFlag("The Squirrel and the Parrot"));
    }

    [Fact]
    public void SavedProgressOfAnUnfinishedLastSetKeepsANewSetClosed()
    {
        // Drops the third set while the second set is unfinished, so the set added back at load
        // keeps locked false.
        Game.SaveConfig(c => c.storySet.RemoveAt(2));
        Game.Start(true);
        Assert.Equal(3, DataManager.INSTANCE.STORY_CONFIG.storySet.Count);
        Assert.False(DataManager.INSTANCE.STORY_CONFIG.storySet[2].locked);
    }

    [Fact]
    public void SpokenTextSplitsSentencesAndReplacesOnlyWholeWrongWords()
    {
        Game.SaveConfig(c => c.storySet[1].locked = true);
        Game.Start(true);
        Game.Do("click Page4");
        Game.Do("click Cover", 2.5f);
        Game.Do("click Play", 4f);
        // The overlay joins the two sentences with " ~ ", while the robot hears "\pau=700\" before
        // the second one, and khichdi is spoken in its replaced form.
        Assert.Equal("Mother made khichdi for dinner. ~ It smelled of warm spices, rice and lentils.", Game.Text("StoryOverlay"));
        string output = Game.Output();
        Assert.Contains("[robot says] Mother made kich dee for dinner.\n", output);
        Assert.Contains("[robot says] \\pau=700\\ It smelled of warm spices, rice and lentils.\n", output);
        Game.Do("click StoryClose");
        // Puts a newline into the first story's paragraph in memory. The newline is expected to
        // end a sentence, so "They ran to the river." is spoken alone, while the overlay shows a
        // space before the newline.
        DataManager.INSTANCE.STORIES.stories[0].storyFrame[0].paragraph = "The sun was hot.\nThey ran to the river.";
        Game.Do("click Page1");
        Game.Do("click Cover", 2.5f);
        Game.Do("click Play", 2.5f);
        Assert.Contains("[robot says] They ran to the river.", Game.Output());
        Assert.Equal("The sun was hot. \nThey ran to the river.", Game.Text("StoryOverlay"));
    }

    [Fact]
    public void PauseWaitsForTheSentenceEndAndPlayGoesOn()
    {
        Game.Start();
        Game.Do("click Cover", 2.5f);
        Game.Do("click Play", 1f);
        // Pause disables Pause, Stop and Play until the current sentence ends. Within 5 s Play and
        // Stop come back, and the next sentence is spoken only after Play.
        Game.Do("click Pause");
        Assert.False(Game.Enabled("Pause") || Game.Enabled("Stop") || Game.Enabled("Play"));
        Player.Step(5f);
        Assert.True(Game.Enabled("Play") && Game.Enabled("Stop"));
        Assert.DoesNotContain("They ran to the river", Game.Output());
        Game.Do("click Play", 1f);
        Assert.Contains("[robot says] They ran to the river with a big red ball.", Game.Output());
    }

    [Fact]
    public void StopEndsTheSentenceAndPlayStartsThePageAgain()
    {
        Game.Start();
        Game.Do("click Cover", 2.5f);
        Game.Do("click Play", 1f);
        // Stop tells the robot to stop at once, clears the overlay and disables Stop. No speech
        // follows, and Play restarts from the page's first sentence.
        Game.Do("click Stop");
        Assert.Contains("[robot] stop speaking", Game.Output());
        Assert.True(Game.Enabled("Play") && !Game.Enabled("Stop"));
        Assert.Equal("", Game.Text("StoryOverlay"));
        Player.Step(5f);
        Assert.DoesNotContain("[robot says]", Game.Output());
        Game.Do("click Play", 1f);
        Assert.Contains("[robot says] The sun was hot and the children wanted to play.", Game.Output());
    }

    [Fact]
    public void AFinishedStoryTurnsPagesByHandWithinItsBounds()
    {
        // Saves the donkey story as finished so its pages can be turned by hand. Back is disabled
        // on page one, Next is disabled after two turns on the last page, and two Backs return to
        // the start.
        Game.SaveConfig(c => c.storySet[0].storyLock[1].flag = true);
        Game.Start(true);
        Game.Do("click BooksNext");
        Game.Do("click Cover", 3f);
        Assert.False(Game.Enabled("StoryBack"));
        Game.Do("click StoryNext");
        Assert.StartsWith("The next day he carried cotton.", Game.Text("StoryText"));
        Assert.True(Game.Enabled("StoryBack") && Game.Enabled("StoryNext"));
        Game.Do("click StoryNext");
        Assert.False(Game.Enabled("StoryNext"));
        Game.Do("click StoryBack");
        Game.Do("click StoryBack");
        Assert.StartsWith("A donkey carried salt", Game.Text("StoryText"));
        Assert.False(Game.Enabled("StoryBack"));
    }
}
