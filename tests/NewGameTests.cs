/*
 * Boots with no save and checks that a new game writes its save file and starts the tutorial: 500
 * carrots, activity 37, only Yori's Shop saved, coins and menu locked, and the first dialogue line
 * showing.
 */
using System.IO;
using System.Linq;
using Xunit;

public class NewGameTests : GameTest
{
    [Fact]
    public void NewGameSavesAndStartsTheTutorial()
    {
        Boot(frames: 120);

        Assert.True(File.Exists(Path.Combine(dir, "savedGames.gd")));
        Assert.Equal(500, Save.carrots);
        Assert.Equal(37, Save._currentActivity);
        Assert.Equal("Yori's Shop", Save.shopSaveStates.Single().shopName);
        Assert.True(UIController.instance.coinsLocked && UIController.instance.menuLocked);
        Assert.True(UIController.instance.dialogueManager.showing);
        // The expected text is read from the scene's first intro line, so the check follows
        // whatever that line holds.
        Assert.Equal(Gm.Mori.GetComponent<Dialogue>()._dialogues[0].introText[0].translations[0].text, UIController.instance.dialogueManager.text.text);
        NoErrors(Output);
    }
}
