/*
 * Drives the game through its user-facing jobs by way of the Game helper. These cover loading,
 * start-up, browsing the list and the grid, opening and reading stories, saved progress, settings,
 * exit, escape, robot selection, disconnect, a read-along sample and host user data. Each test
 * loads a fresh scene, advances simulated time with Player.Step or Game.Do, and checks objects by
 * name, component state, PlayerPrefs and the console text printed since the last Output call.
 * Start(true) keeps a configuration saved with SaveConfig; a plain Start clears PlayerPrefs first.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, as the README starts it.</summary>
public class JobTests
{
    [Fact]
    public void LogoFadesAndMovesInThenTheGameSceneLoads()
    {
        // At 0.5 s the logo is still fully transparent. By 3.2 s it is opaque and every part sits
        // at its resting y. The game scene appears only after another 0.2 s, at 3.4 s, when the
        // load panel is gone.
        Game.Load("Loading");
        Player.Step(0.5f);
        Assert.Equal(0f, Game.Find<Image>("Logo").color.a);
        Player.Step(2.7f);
        Assert.Equal(1f, Game.Find<Image>("Logo").color.a);
        Assert.Equal(1f, Game.Find<Text>("LogoText").color.a);
        Assert.Equal(0f, ((RectTransform)Game.Find<Image>("Logo").transform).anchoredPosition.y);
        Assert.Equal(20f, ((RectTransform)Game.Find<Image>("Triangle").transform).anchoredPosition.y);
        Assert.Equal(80f, ((RectTransform)Game.Find<Image>("Glow").transform).anchoredPosition.y);
        Assert.Equal(-52f, ((RectTransform)Game.Find<Text>("LogoText").transform).anchoredPosition.y);
        Assert.False(Game.Shown("GameManager"));
        Player.Step(0.2f);
        Assert.False(Game.Shown("LoadPanel"));
        Assert.True(Game.Shown("GameManager"));
    }

    [Fact]
    public void GameStartOpensTheFirstBookInTheListWithMusic()
    {
        // At 1 s only the splash is up. After 2.5 s in all, the same time Game.Start steps, the
        // books replace it.
        Game.Load("BotSelection");
        Player.Step(1f);
        Assert.True(Game.Shown("Splash"));
        Assert.False(Game.Shown("BookPanel"));
        Player.Step(1.5f);
        string output = Game.Output();
        // The order of lines matters: the splash expression must be printed before the host's
        // game-started line.
        Assert.True(output.IndexOf("[robot expression] spalsh") < output.IndexOf("[host] game started"));
        Assert.Contains("[sound] AmbientSound2", output);
        // The shipped data is expected to hold nine stories and a replacement keyed "Midas". The
        // list view opens on the first story, not on the grid.
        Assert.Equal(9, DataManager.INSTANCE.STORIES.stories.Count);
        Assert.True(DataManager.INSTANCE.WRONG_TO_REPLACE.ContainsKey("Midas"));
        Assert.Equal("Summer Madness", Game.Text("BooksTitle"));
        Assert.True(Game.Shown("BooksList") && !Game.Shown("BooksGrid"));
        Assert.True(Game.Shown("BatteryIcon"));
        Assert.False(Game.Shown("Splash"));
    }

    [Fact]
    public void BrowsingTheListShowsEachBookWithItsState()
    {
        // Saves the second story of the first set as finished, so its cover shows the completion
        // badge and the third book's cover does not.
        Game.SaveConfig(c => c.storySet[0].storyLock[1].flag = true);
        Game.Start(true);
        // Back is disabled on the first book. Each Next moves one book on, changes the title, the
        // cover sprite and the robot's expression, and enables Back.
        Assert.False(Game.Enabled("BooksBack"));
        Game.Do("click BooksNext");
        Assert.Equal("The Donkey and the Cotton", Game.Text("BooksTitle"));
        Assert.Equal("The Donkey and the Cotton", Game.Sprite("Cover"));
        Assert.Contains("[robot expression] donkey", Game.Output());
        Assert.True(Game.Enabled("BooksBack"));
        Assert.True(Game.Shown("CoverComplete"));
        Game.Do("click BooksNext");
        Assert.False(Game.Shown("CoverComplete"));
        // The third book is locked: a grayscale material, the lock icon and a lockedStory
        // expression.
        Game.Do("click BooksNext");
        Assert.Equal("Cooking the Khichdi", Game.Text("BooksTitle"));
        Assert.Equal("Grayscale", Game.Find<Image>("Cover").material.name);
        Assert.True(Game.Shown("CoverLock"));
        Assert.Contains("[robot expression] lockedStory", Game.Output());
        // Page9 jumps straight to the ninth and last book, where Next is disabled. Back then steps
        // one book down to the eighth.
        Game.Do("click Page9");
        Assert.Equal("The Squirrel and the Parrot", Game.Text("BooksTitle"));
        Assert.False(Game.Enabled("BooksNext"));
        Game.Do("click BooksBack");
        Assert.Equal("The Little Scared Turtle", Game.Text("BooksTitle"));
    }

    [Fact]
    public void BrowsingTheGridPagesByEightAndRestoresTheListPage()
    {
        // Page3 is chosen before switching to the grid so the test can check that the list comes
        // back on that same page, King Midas.
        Game.Start();
        Game.Do("click Page3");
        Game.Do("toggle GridToggle");
        // The grid shows eight covers a page and hides the page numbers. Nine stories make two
        // pages. The second page has the ninth book, then ComingSoon slots that are disabled but
        // carry no lock icon. Covers of locked books get the lock and the grayscale material, and
        // Back is disabled on page one.
        Assert.True(Game.Shown("BooksGrid") && !Game.Shown("BooksList") && !Game.Shown("PageNumbers"));
        Assert.Equal("Stories", Game.Text("BooksTitle"));
        Assert.Equal("Summer Madness", Game.Sprite("GridCover1"));
        Assert.Equal("Look Before You Leap", Game.Sprite("GridCover7"));
        Assert.False(Game.Shown("GridCover1Lock"));
        Assert.True(Game.Shown("GridCover4Lock"));
        Assert.Equal("Grayscale", Game.Find<Image>("GridCover4").material.name);
        Assert.False(Game.Enabled("BooksBack"));
        Game.Do("click BooksNext");
        Assert.Equal("The Squirrel and the Parrot", Game.Sprite("GridCover1"));
        Assert.Equal("ComingSoon", Game.Sprite("GridCover2"));
        Assert.True(Game.Enabled("Grid1"));
        Assert.False(Game.Enabled("Grid2"));
        Assert.False(Game.Shown("GridCover2Lock"));
        Assert.False(Game.Enabled("BooksNext"));
        Game.Do("toggle ListToggle");
        Assert.True(Game.Shown("BooksList") && !Game.Shown("BooksGrid"));
        Assert.Equal("The Story of King Midas", Game.Text("BooksTitle"));
    }

    [Fact]
    public void OpeningABookOpensTheStoryOrTheLockedPopUp()
    {
        // Grid2 opens the second story directly in the story panel. After a fresh start, the fifth
        // book is locked, so its cover raises the pop-up at y 0 instead of the story. OK then
        // moves the pop-up to y 500.
        Game.Start();
        Game.Do("toggle GridToggle");
        Game.Do("click Grid2");
        Assert.True(Game.Shown("StoryPanel") && !Game.Shown("BookPanel"));
        Assert.Equal("The Donkey and the Cotton", Game.Text("StoryTitle"));
        Game.Start();
        Game.Do("click Page5");
        Game.Do("click Cover");
        Assert.True(Game.Shown("PopUp") && !Game.Shown("StoryPanel"));
        Assert.Equal(0f, ((RectTransform)Game.Find<PopUp>("PopUp").transform).anchoredPosition.y);
        Game.Do("click PopUpOK");
        Assert.Equal(500f, ((RectTransform)Game.Find<PopUp>("PopUp").transform).anchoredPosition.y);
    }

    [Fact]
    public void ReadingAStorySpeaksItPageByPageAndCompletesIt()
    {
        // Clicking the cover and waiting 2.5 s lets the robot speak the title. Next stays hidden
        // until the story has been finished once.
        Game.Start();
        Game.Do("click Page3");
        Game.Do("click Cover", 2.5f);
        Assert.Contains("[robot says] The Story of King Midas", Game.Output());
        Assert.False(Game.Shown("StoryNext"));
        Game.Do("click Play", 2f);
        // The overlay grows one sentence at a time: the first sentence after 2 s, the first two
        // after 2 s more.
        Assert.Equal("King Midas loved gold more than anything.", Game.Text("StoryOverlay"));
        Assert.StartsWith("King Midas loved gold", Game.Text("StoryText"));
        Player.Step(2f);
        Assert.Equal("King Midas loved gold more than anything. He wished that all he touched would turn to gold.", Game.Text("StoryOverlay"));
        Player.Step(30f);
        string output = Game.Output();
        // Spoken lines are expected to use the replacement for Midas while the shown text keeps
        // the written word. The page turns with a sound, and the last page shows the Curl3 sprite.
        Assert.Contains("[robot says] King My das loved gold more than anything.", output);
        Assert.Contains("[sound] Page_Turn", output);
        Assert.Contains("[robot says] He hugged his daughter and she turned to gold.", output);
        Assert.Contains("[robot says] My das cried and wished his gift away.", output);
        Assert.Contains("[robot expression] midas", output);
        Assert.Equal("Curl3", Game.Find<Image>("Curl").overrideSprite.name);
        Assert.StartsWith("He hugged his daughter", Game.Text("StoryText"));
        // Finishing saves at once: the story flag is set and written into the "config" JSON, and
        // the story's count rises to 1. Next and Play are then enabled for rereading, and closing
        // shows the badge and a stable expression.
        Assert.True(DataManager.INSTANCE.CheckStoryFlag("The Story of King Midas"));
        Assert.Contains("{\"storyName\":\"The Story of King Midas\",\"flag\":true}", PlayerPrefs.GetString("config"));
        Assert.Equal(1, DataManager.INSTANCE.GetStory().count);
        Assert.True(Game.Shown("StoryNext") && Game.Enabled("Play"));
        Game.Do("click StoryClose");
        Assert.True(Game.Shown("BookPanel") && !Game.Shown("StoryPanel"));
        Assert.True(Game.Shown("CoverComplete"));
        Assert.Contains("[robot expression] stable", Game.Output());
    }

    [Fact]
    public void ProgressComesBackAtTheNextStartAndTheContextMenuClearsIt()
    {
        // A saved flag on the first story brings its badge back. The second save drops the third
        // set and finishes every story of the second. The loader is expected to add the set back,
        // giving three, with locked set, and the ninth book then shows no lock icon.
        // ClearPlayerPrefs empties "config".
        Game.SaveConfig(c => c.storySet[0].storyLock[0].flag = true);
        Game.Start(true);
        Assert.True(Game.Shown("CoverComplete"));
        Game.SaveConfig(c =>
        {
            c.storySet.RemoveAt(2);
            c.storySet[1].locked = true;
            c.storySet[1].storyLock.ForEach(s => s.flag = true);
        });
        Game.Start(true);
        Assert.Equal(3, DataManager.INSTANCE.STORY_CONFIG.storySet.Count);
        Assert.True(DataManager.INSTANCE.STORY_CONFIG.storySet[2].locked);
        Game.Do("click Page9");
        Assert.False(Game.Shown("CoverLock"));
        GameManager.INSTANCE.ClearPlayerPrefs();
        Assert.Equal("", PlayerPrefs.GetString("config"));
    }

    [Fact]
    public void SettingsSlidersChangeAndSaveTheVolumes()
    {
        // Default volumes are 0.75 for music and 1 for effects. Each slider takes effect at once
        // (AMB_VOL) and is saved ("clipvol"). The bare Output call discards earlier lines, so only
        // the close click's effect sound at 0.6 is checked.
        Game.Start();
        Game.Do("click Settings");
        Assert.Equal(0.75f, Game.Find<Slider>("MusicSlider").value);
        Assert.Equal(1f, Game.Find<Slider>("EffectsSlider").value);
        Game.Do("slide MusicSlider 0.3");
        Game.Do("slide EffectsSlider 0.6");
        Assert.Equal(0.3f, SoundManager.INSTANCE.AMB_VOL);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("clipvol"));
        Game.Output();
        Game.Do("click SettingsClose");
        Assert.Contains("[sound] Play,Selection_SFX_Converted_Compressed at volume 0.6", Game.Output());
        Assert.False(Game.Shown("SettingPanel"));
    }

    [Fact]
    public void ExitAsksThenSaysGoodbyeAndQuits()
    {
        // Closing the books asks first, and No hides the panel again. Yes speaks a goodbye but
        // quits only after a second has passed and the host is told the game ended, so HasQuit is
        // still false right after the click.
        Game.Start();
        Game.Do("click BooksClose");
        Assert.True(Game.Shown("ExitPanel"));
        Assert.Contains("[robot expression] quitGame", Game.Output());
        Game.Do("click ExitNo");
        Assert.False(Game.Shown("ExitPanel"));
        Game.Do("click BooksClose");
        Game.Do("click ExitYes");
        Assert.Contains("[robot says] Come back soon..", Game.Output());
        Assert.False(Player.HasQuit);
        Player.Step(1f);
        Assert.Contains("[host] game ended", Game.Output());
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void EscapeGoesBackOnEachScreen()
    {
        // Escape acts as back on each screen. It opens the exit panel from the books and closes it
        // again, closes settings, and returns from a story to the books.
        Game.Start();
        Game.Do("key escape");
        Assert.True(Game.Shown("ExitPanel"));
        Game.Do("key escape");
        Assert.False(Game.Shown("ExitPanel"));
        Game.Do("click Settings");
        Game.Do("key escape");
        Assert.False(Game.Shown("SettingPanel"));
        Game.Do("click Cover");
        Game.Do("key escape");
        Assert.True(Game.Shown("BookPanel") && !Game.Shown("StoryPanel"));
    }

    [Fact]
    public void RobotSelectionReadsTheUsersGameEntryAndConnects()
    {
        // USER_DATA names a temporary file that the game reads for the user's game entries. The
        // finally block clears the variable so later tests do not pick it up.
        string user = Path.GetTempFileName();
        System.Environment.SetEnvironmentVariable("USER_DATA", user);
        try
        {
            File.WriteAllText(user, "{\"userGames\":{\"game\":[{\"gameName\":\"Story\",\"flag\":0}]}}");
            // A Story entry with flag 0 yields the enable-game message, and an empty object yields
            // "Game data not available.". botSelection is activated by hand and stepped 0.1 s so
            // that it reads the file. Picking dropdown index 1 prints Robot B, and Connect tells
            // the host and shows the connecting text.
            Game.Start();
            GameManager.INSTANCE.botSelection.SetActive(true);
            Player.Step(0.1f);
            Assert.StartsWith("Please enable game", Game.Text("BotMessage"));
            File.WriteAllText(user, "{}");
            Game.Start();
            GameManager.INSTANCE.botSelection.SetActive(true);
            Player.Step(0.1f);
            Assert.Equal("Game data not available.", Game.Text("BotMessage"));
            Game.Find<Dropdown>("BotDropdown").value = 1;
            Assert.Contains("Robot B", Game.Output());
            Game.Do("click Connect");
            Assert.Contains("[host] connect robot Robot B", Game.Output());
            Assert.Equal("Connecting Robot B", Game.Text("BotMessage"));
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("USER_DATA", null);
        }
    }

    [Fact]
    public void RobotDisconnectShowsThePanelWhoseExitQuits()
    {
        Game.Start();
        // Sends the disconnect message to AndroidInterface. Unlike ExitYes, the panel's exit quits
        // without a one-second wait.
        Game.Do("send AndroidInterface OnRobotDisconnect");
        Assert.True(Game.Shown("RobotDisconnectPanel"));
        Game.Do("click DisconnectExit");
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void ReadAlongSampleRevealsAGreenWordEachSecond()
    {
        // Builds the sample without a scene, so only Player.Reset is needed. After 1.1 s the first
        // word is shown in green (#008000ff) in Story while storyBack starts with the sample text.
        // After 4.1 s storyBack splits into four pieces, and Story ends with the fourth piece in
        // green.
        Player.Reset();
        GameObject sample = new GameObject("ReadText");
        Text story = sample.AddComponent<Text>();
        ReadText read = sample.AddComponent<ReadText>();
        read.Story = story;
        read.storyBack = new GameObject("Back").AddComponent<Text>();
        Player.Step(1.1f);
        Assert.StartsWith("Hello this is ", read.storyBack.text);
        Assert.Equal("<color=#008000ff>Hello</color> ", story.text);
        Player.Step(3f);
        string[] words = read.storyBack.text.Split(' ');
        Assert.Equal(4, words.Length);
        Assert.EndsWith("<color=#008000ff>" + words[3] + "</color> ", story.text);
    }

    [Fact]
    public void UserDataFromTheHostIsKept()
    {
        // The host's user record is parsed into UserManager.USER, and storeData followed by
        // getData returns the stored value for the same key.
        Game.Start();
        User user = UserManager.sharedInstance.USER;
        Assert.Equal("parent@example.com", user.email);
        Assert.Equal("1001", user.parent_user_id);
        Assert.Equal("Story", user.userGames.game[0].gameName);
        UserManager.sharedInstance.storeData("note", "kept");
        Assert.Equal("kept", UserManager.sharedInstance.getData("note"));
    }
}
