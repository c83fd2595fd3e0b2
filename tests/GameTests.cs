/*
 * Plays whole games through Host.Start and Host.Run and checks the printed state and sound lines
 * after each command sequence. Play points the console at a fresh writer, starts a new game, runs
 * commands split at ';' and returns every non-empty line printed; Last keeps only the final line,
 * normally the state after the last command. The constants build common sequences: entering the
 * game, collecting all seven parts, and one press of Submit.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test starts the game as the program does and types its commands; the engine stand-in's
// state is static, so the tests stay in this one class and run one at a time.
public class GameTests
{
    /// <summary>
    /// Clicking this on the main menu loads Game before the state line is printed.
    /// </summary>
    const string Game = "click LoadGameScene";
    const string AllParts = "; touch Part1; touch Part2; touch Part3; touch Part4; touch Part5; touch Part6; touch Part7";
    /// <summary>
    /// The one-frame release matters: Submit held without it counts as down only once, so the next
    /// "Submit 1" would not press again.
    /// </summary>
    const string Press = "; Submit 1; frames; Submit 0; frames";

    // The commands, split at ';', and every line that the program printed.
    static string[] Play(string commands)
    {
        StringWriter output = new StringWriter();
        // Each Play gets a new writer, so lines from earlier games never mix in.
        Console.SetOut(output);
        Host.Start();
        foreach (string command in commands.Split(';', StringSplitOptions.RemoveEmptyEntries))
            Host.Run(command.Trim());
        // Start's main-menu state is always the first line, so command output begins at index 1;
        // e.g. the Collect sound is lines[2], after the Game state.
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    static string Last(string commands) => Play(commands)[^1];

    [Fact]
    public void MainMenuSwitchesPanelsPlaysAndExits()
    {
        Assert.Equal("MainMenu: menu panel shown, about panel hidden", Last(""));
        Assert.Equal("MainMenu: menu panel hidden, about panel shown", Last("click ShowAboutPanel"));
        Assert.Equal("MainMenu: menu panel shown, about panel hidden", Last("click ShowAboutPanel; click ShowMenuPanel"));
        Assert.StartsWith("Game: ", Last(Game));
        Assert.Contains("[quit] the game ends", Play("click ExitGame"));
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void HorizontalWalksAndJumpGoesOncePerLanding()
    {
        // Holding -1 for a frame gives velocity -speed, -5; releasing to 0 stops the astronaut and
        // pauses the walking sound.
        Assert.Contains("velocity (-5, 0), facing left, jumping False, walking sound True", Last(Game + "; Horizontal -1; frames"));
        Assert.Contains("velocity (0, 0), facing left, jumping False, walking sound False", Last(Game + "; Horizontal -1; frames; Horizontal 0; frames"));
        // Pressed again in the air, or held on landing, Jump adds nothing; a new press after Ground does.
        Assert.Contains("velocity (0, 8), facing right, jumping False", Last(Game + "; Jump 1; frames; Jump 0; frames; Jump 1; frames; touch Ground; frames"));
        // The second jump adds 8 to the 8 still there, giving 16, because no physics step ever
        // changes the velocity.
        string[] lines = Play(Game + "; Jump 1; frames; touch Ground; Jump 0; frames; Jump 1; frames");
        Assert.Contains("velocity (0, 16), facing right, jumping True", lines[^1]);
        Assert.Equal(2, lines.Count(line => line == "[sound] Astronaut: Jump"));
    }

    [Fact]
    public void AlienKillZoneAndFallSendTheAstronautBackToTheSpawn()
    {
        // After the alien's touch from (3, 2), the astronaut is back at the spawn, (0, 0), with
        // velocity cleared, and the Hurt sound is the line just before the state.
        string[] lines = Play(Game + "; Horizontal 1; frames; place Astronaut 3 2; touch Alien");
        Assert.Contains("astronaut at (0, 0), velocity (0, 0)", lines[^1]);
        Assert.Equal("[sound] Astronaut: Hurt", lines[^2]);
        Assert.Contains("astronaut at (0, 0)", Last(Game + "; place Astronaut 3 -7; touch KillZone"));
        // A frame spent at y -10 respawns the astronaut, while y -9.9 leaves it where it is.
        Assert.Contains("astronaut at (0, 0), velocity (0, 0)", Last(Game + "; Jump 1; frames; place Astronaut 3 -10; frames"));
        Assert.Contains("astronaut at (3, -9.9)", Last(Game + "; place Astronaut 3 -9.9; frames"));
    }

    [Fact]
    public void CollectedPartLeavesCountsAndBecomesTheSpawn()
    {
        // After 15 frames the tutorial alpha is 15/60 of its fade-in, 0.25, and the checkpoint
        // alpha is 15/30, 0.5. The kill zone then returns the astronaut to Part2's place.
        string[] lines = Play(Game + "; touch Part2; frames 15; touch Part2; touch KillZone");
        Assert.Equal("[sound] Astronaut: Collect", lines[2]);
        Assert.Equal("error: no Part2 to touch in this scene", lines[^3]);
        Assert.Contains("astronaut at (10, 1)", lines[^1]);
        Assert.Contains("Parts Recovered: 1/7 | hints: tutorial 0.25, return 0, checkpoint 0.5", lines[^1]);
        Assert.Contains("Parts Recovered: 7/7 | hints: tutorial 0.5, return 0.5,", Last(Game + AllParts + "; frames 30"));
    }

    [Fact]
    public void AlienClosesInFacesTheAstronautAndGrowls()
    {
        // At 2 units per second, 60 frames move the alien from x 10 to x 8.
        Assert.Contains("alien at (8, 0), facing left", Last(Game + "; frames 60"));
        // Within minDist it stands still.
        string near = Last(Game + "; frames 600");
        Assert.Equal(near, Last(Game + "; frames 660"));
        Assert.Contains("alien at (1, 0)", near);
        // With the astronaut at 20, one frame moves the alien 2/60 toward it, from 10 to 10.03,
        // and it faces right.
        Assert.Contains("alien at (10.03, 0), facing right", Last(Game + "; place Astronaut 20 0; frames"));
        Assert.Contains("[sound] Alien: Growl", Play(Game + "; frames 900"));
    }

    [Fact]
    public void TutorialHintFadesInHoldsAndFadesOut()
    {
        // The fade-in lasts 60 frames and the alpha then holds at 1 until frame 240. Frame 272
        // falls inside the fade-out that ends at frame 300, and frame 400 is past it.
        Assert.Contains("tutorial 0.5,", Last(Game + "; frames 30"));
        Assert.Contains("tutorial 1,", Last(Game + "; frames 150"));
        Assert.Matches(@"tutorial 0\.\d+,", Last(Game + "; frames 272"));
        Assert.Contains("tutorial 0,", Last(Game + "; frames 400"));
    }

    [Fact]
    public void CancelPausesAndResumesOrGoesToTheMenu()
    {
        // Held, Cancel toggles once, and nothing moves or fades.
        string[] lines = Play(Game + "; frames 30; Cancel 1; frames; frames 60");
        // A time scale of 0 makes deltaTime 0, so sixty more frames leave the state line
        // unchanged.
        Assert.Contains("time scale 0, pause panel shown", lines[^1]);
        Assert.Equal(lines[^2], lines[^1]);
        Assert.Contains("time scale 1, pause panel hidden", Last(Game + "; Cancel 1; frames; Cancel 0; frames; Cancel 1; frames"));
        Assert.Contains("time scale 1, pause panel hidden", Last(Game + "; Cancel 1; frames; click ResumeGame"));
        Assert.StartsWith("MainMenu: ", Last(Game + "; Cancel 1; frames; click LoadMenu"));
        // A new game after the pause menu's Main Menu runs.
        Assert.Contains("tutorial 0.5, return 0, checkpoint 0 | alien at (9, 0), facing left | time scale 1, pause panel hidden",
            Last(Game + "; Cancel 1; frames; Cancel 0; click LoadMenu; " + Game + "; frames 30"));
    }

    [Fact]
    public void ShipRepairsOneStagePerPressWithAllPartsThenEscapes()
    {
        // Without all the parts, a press shows only the not-ready text and keeps Ship0.
        Assert.Contains("ship outline shown, text \"Collect all 7 parts first\", sprite Ship0", Last(Game + "; touch Ship" + Press));
        Assert.Contains("ship outline hidden", Last(Game + AllParts + "; touch Ship; leave Ship"));
        // Submit held for two frames still repairs only one stage.
        Assert.Contains("text \"Press Submit to repair\", sprite Ship1", Last(Game + AllParts + "; touch Ship; Submit 1; frames 2"));
        Assert.Contains("text \"Press Submit to escape\", sprite Ship3", Last(Game + AllParts + "; touch Ship" + Press + Press + Press));
        // The fourth press after Ship3 loads End, whose state line is just its name.
        Assert.Equal("End", Last(Game + AllParts + "; touch Ship" + Press + Press + Press + Press));
    }

    [Fact]
    public void EndScreenButtonLoadsTheMainMenu()
    {
        Assert.StartsWith("MainMenu: ", Last(Game + AllParts + "; touch Ship" + Press + Press + Press + Press + "; click LoadMenu"));
    }
}
