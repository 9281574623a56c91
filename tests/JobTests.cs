using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test per job of shared/JOBS.md, through the host's scenes and the stand-in's frame loop.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        Setup();
        Time.timeScale = 1;
        PauseMenu.Paused = false;
        CharterData.player1sprite = null;
        CharterData.player2sprite = null;
        // Releases any keys an earlier test left held, so the first Frames call of a test sees its
        // own keys as newly down.
        Input.Hold();
    }

    /// <summary>
    /// One frame is enough: it builds the pending scene and then starts every new behaviour before
    /// FixedUpdate and Update run.
    /// </summary>
    private static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Searches every object in the scene, active or not, in creation order, and throws if none has
    /// the component; bullet templates are never found because they were taken out of the scene.
    /// </summary>
    private static T Find<T>()
    {
        return Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    /// <summary>
    /// Counts live copies only; a destroyed object leaves Engine.objects at the end of a frame.
    /// </summary>
    private static T[] All<T>()
    {
        return Engine.objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    private static GameObject Named(string name)
    {
        return Engine.objects.First(o => o.name == name);
    }

    private static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void MainMenuOpensBothSelectScenes()
    {
        Load("StartMenu");
        // Verse only asks for the load, so the frame after it is what changes the active scene.
        Find<MainMenu>().Verse();
        Engine.Frame();
        Assert.Equal("VerseSelect", Scene());
        Load("StartMenu");
        Find<MainMenu>().Training();
        Engine.Frame();
        Assert.Equal("TrainingSelect", Scene());
    }

    [Fact]
    public void VolumeSetsTheMastersVolume()
    {
        Load("StartMenu");
        SettingsMenu settings = Find<SettingsMenu>();
        settings.SetVolume(-20);
        // GetFloat succeeds because the host built the mixer exposing masterVolume.
        Assert.True(settings.audioMixer.GetFloat("masterVolume", out float volume));
        Assert.Equal(-20, volume);
    }

    [Fact]
    public void EachSelectButtonSetsItsOwnPlayersIdLabelAndPreview()
    {
        Load("VerseSelect");
        MenuControls menu = Find<MenuControls>();
        for (int player = 1; player <= 2; player++)
        {
            for (int id = 1; id <= 4; id++)
            {
                // The buttons are found by name, for example Player2Char3Select for player 2's
                // third character.
                typeof(MenuControls).GetMethod("Player" + player + "Char" + id + "Select").Invoke(menu, null);
                Assert.Equal(id, player == 1 ? menu.player1Selected : menu.player2Selected);
                Assert.Equal(id.ToString(), Named("Player" + player + "Text").GetComponent<Text>().text);
                Assert.Equal("char" + id, Named("Image" + player).GetComponent<Image>().sprite.name);
            }
        }
        // Player 2's presses leave player 1's last pick, 4, in place, along with its label and
        // preview.
        Assert.Equal(4, menu.player1Selected);
        Assert.Equal("4", menu.player1Text.text);
        Assert.Equal(menu.char4, menu.image1.sprite);
    }

    [Fact]
    public void BackOpensThePreviousScene()
    {
        Load("VerseSelect");
        Find<MenuControls>().Back();
        Engine.Frame();
        Assert.Equal("StartMenu", Scene());
    }

    [Fact]
    public void VerseStartsTheMatchWithThePicks()
    {
        Load("VerseSelect");
        MenuControls menu = Find<MenuControls>();
        menu.Player1Char3Select();
        menu.Player2Char2Select();
        // The console is captured only around the press and the frame that builds the arena, and
        // restored before any assert can fail, so the log holds just the lines written then.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        menu.Verse();
        Engine.Frame();
        Console.SetOut(console);
        Assert.Equal("Arena", Scene());
        // The picks cross the scene load through CharterData's static fields, which the load does
        // not clear.
        Assert.Equal("char3", Find<Player1Con>().tag.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("char2", Find<Player2Con>().tag.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { "3", "char3", "2", "char2" }, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void PlayersMoveAimAndStayOnScreen()
    {
        // No select scene runs here, so the sprites the arena expects are set directly.
        CharterData.player1sprite = new Sprite("char1");
        CharterData.player2sprite = new Sprite("char2");
        Load("Arena");
        Transform one = Find<Player1Con>().transform;
        Transform two = Find<Player2Con>().transform;
        // W moves player 1 up and LeftArrow moves player 2 left; the expected 1 unit equals 10
        // frames × 0.02 s × 5, the speed later tests read as moveSpeed.
        Frames(10, KeyCode.W, KeyCode.LeftArrow);
        Frames(2);
        Assert.Equal(1, one.position.y, 4);
        Assert.Equal(4, two.position.x, 4);
        Vector3 aim = two.position - one.position;
        float length = MathF.Sqrt(aim.x * aim.x + aim.y * aim.y);
        // Player 1's up points along the unit vector to player 2, and player 2's points the
        // opposite way.
        Assert.Equal(aim.x / length, one.up.x, 4);
        Assert.Equal(aim.y / length, one.up.y, 4);
        Assert.Equal(-aim.x / length, two.up.x, 4);
        Frames(300, KeyCode.D, KeyCode.DownArrow);
        // 300 frames reach the limits: half the view's width is 5 × 1920 / 1080 ≈ 8.89, so the
        // right limit is about 8.39, and the bottom one is -5 + 0.5 = -4.5.
        Assert.Equal(5f * Screen.width / Screen.height - 0.5f, one.position.x, 4);
        Assert.Equal(-4.5f, two.position.y, 4);
    }

    [Fact]
    public void HeldAbilityOneFiresLongBulletsAfterTheCooldown()
    {
        Load("Arena");
        // Twenty-eight held frames give exactly one long bullet and a twenty-ninth gives a second;
        // it moves at 10 along +x because player 1 aims at player 2 there.
        Frames(28, KeyCode.Space);
        Bullet1 bullet = Assert.Single(All<Bullet1>());
        Assert.Equal(500, bullet.decay);
        Assert.Equal(10, bullet.GetComponent<Rigidbody2D>().velocity.x, 4);
        Frames(1, KeyCode.Space);
        Assert.Equal(2, All<Bullet1>().Length);
    }

    [Fact]
    public void AbilityTwoFansFourShortBulletsAndSlowsTheShooter()
    {
        Load("Arena");
        Player1Con player = Find<Player1Con>();
        Frames(1, KeyCode.B);
        Frames(1);
        // The four angles are 270 ± 15 and 270 ± 30, around the 270 of the shooter's orgin
        // asserted next; rounding removes the error of the float turns.
        Assert.Equal(new[] { 240f, 255f, 285f, 300f }, All<Bullet1>().Select(b => MathF.Round(b.transform.rotation.eulerAngles.z)).OrderBy(z => z));
        Assert.All(All<Bullet1>(), b => Assert.Equal(100, b.decay));
        Assert.Equal(270, player.orgin.rotation.eulerAngles.z, 3);
        // Firing halves the speed from 5 to 2.5; it stays there through the next hundred frames
        // and returns to 5 on the one after, the same frame in which the four short bullets are
        // gone.
        Assert.Equal(2.5f, player.moveSpeed);
        Frames(100);
        Assert.Equal(2.5f, player.moveSpeed);
        Assert.Equal(4, All<Bullet1>().Length);
        Frames(1);
        Assert.Equal(5f, player.moveSpeed);
        Assert.Empty(All<Bullet1>());
    }

    [Fact]
    public void AbilityThreeBoostsSpeedUntilTheCountdownIsUnder300()
    {
        Load("Arena");
        Player2Con player = Find<Player2Con>();
        // Keypad2 is player 2's third ability: the speed is still 15 after the press frame and 101
        // more, and back to 5 on the next.
        Frames(1, KeyCode.Keypad2);
        Frames(101);
        Assert.Equal(15f, player.moveSpeed);
        Frames(1);
        Assert.Equal(5f, player.moveSpeed);
        // Keypad1 then halves player 2's speed to 2.5, as ability two does for player 1.
        Frames(1, KeyCode.Keypad1);
        Frames(2);
        Assert.Equal(2.5f, player.moveSpeed);
    }

    [Fact]
    public void AbilityFourFiresOneShortBulletForEitherPlayer()
    {
        Load("Arena");
        // Both players fire in the same frame; player 2's bullet travels at 10 along -x toward
        // player 1.
        Frames(1, KeyCode.M, KeyCode.Keypad3);
        Frames(1);
        Assert.Equal(100, Assert.Single(All<Bullet1>()).decay);
        Bullet2 bullet = Assert.Single(All<Bullet2>());
        Assert.Equal(100, bullet.decay);
        Assert.Equal(-10, bullet.GetComponent<Rigidbody2D>().velocity.x, 4);
    }

    [Fact]
    public void HitsCostHealthOutsideTheInvulnerableWindow()
    {
        Load("Arena");
        Player1Con one = Find<Player1Con>();
        Player2Con two = Find<Player2Con>();
        // The bullets pass through each other; player 2's lands first and player 1's, landing in
        // the same step, costs nothing.
        Frames(1, KeyCode.Space, KeyCode.Keypad0);
        Frames(50);
        Assert.Equal(2, one.health);
        Assert.Equal(3, two.health);
        // After the hit player 1 runs at 10, twice the normal 5, for as long as further hits cost
        // nothing; both bullets are removed on contact.
        Assert.Equal(10f, one.moveSpeed);
        Assert.Empty(All<Bullet1>());
        Assert.Empty(All<Bullet2>());
        // A second shot lands while the speed is still 10 and costs no health, yet its bullet is
        // still removed.
        Frames(1, KeyCode.Keypad0);
        Frames(50);
        Assert.Equal(2, one.health);
        Assert.Empty(All<Bullet2>());
        Frames(50);
        Assert.Equal(5f, one.moveSpeed);
        // With the speed back to 5, the next hit costs health and raises the speed to 10 again for
        // a while.
        Frames(1, KeyCode.Keypad0);
        Frames(50);
        Assert.Equal(1, one.health);
        Frames(150);
        Assert.Equal(10f, one.moveSpeed);
        Frames(60);
        Assert.Equal(5f, one.moveSpeed);
    }

    [Fact]
    public void ZeroHealthShowsTheWinnerAndStopsTime()
    {
        Load("Arena");
        Frames(400, KeyCode.Space);
        Assert.Equal("3", Named("P1Health").GetComponent<Text>().text);
        Assert.Equal("0", Named("P2Health").GetComponent<Text>().text);
        Assert.True(Named("WinScreen").activeSelf);
        Assert.Equal("Player 1 Wins", Named("WinScreen").GetComponent<Text>().text);
        Assert.Equal(0, Time.timeScale);
        // Buttons still work while time is stopped: Engine.Frame loads scenes and sends Update
        // whatever timeScale is, and only FixedUpdate and the physics step halt.
        Find<GameDirector>().Rematch();
        Engine.Frame();
        Assert.Equal("VerseSelect", Scene());
        // Rematch sets timeScale back to 1, which would otherwise carry into the next scene as a
        // static value.
        Assert.Equal(1, Time.timeScale);
        Load("Arena");
        Find<GameDirector>().MainMenu();
        Engine.Frame();
        Assert.Equal("StartMenu", Scene());
    }

    [Fact]
    public void EscapePausesAndTheMenuResumesLeavesOrQuits()
    {
        Load("Arena");
        Transform one = Find<Player1Con>().transform;
        Frames(1, KeyCode.Escape);
        Assert.True(Named("PauseMenuUI").activeSelf);
        Assert.Equal(0, Time.timeScale);
        // With timeScale 0 no FixedUpdate or physics step runs, and player 1 stays at -5 despite
        // holding D.
        Frames(10, KeyCode.D);
        Assert.Equal(-5, one.position.x);
        Frames(1, KeyCode.Escape);
        Assert.False(Named("PauseMenuUI").activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Escape pauses again, and the Resume button undoes it.
        Frames(1, KeyCode.Escape);
        Find<PauseMenu>().Resume();
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Frames(1, KeyCode.Escape);
        Find<PauseMenu>().LoadMenu();
        Engine.Frame();
        Assert.Equal("StartMenu", Scene());
        Assert.Equal(1, Time.timeScale);
        Load("Arena");
        Frames(1, KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        // Main never runs under the tests, so its exiting handler is not attached and QuitGame
        // only sets this flag; the handler is removed afterwards so later tests are not affected.
        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Find<PauseMenu>().QuitGame();
        Application.quitting -= quitting;
        Assert.True(quit);
    }
}
