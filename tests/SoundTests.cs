/*
 * Drives a Session through the menus and turns, then finds AudioSource components by scene path to
 * check which clip played, at what volume and whether it is still playing. Effects sums up the
 * four effect sources SoundManager/Effect1 to Effect4, and VolumeAt moves the game on until the
 * music reaches a chosen second of its sixty-second cycle. The volume settings are written to
 * PlayerPrefs before the boot in ToMainMenu.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sound: the music, the named sounds, the click sounds and the volume settings.</summary>
public class SoundTests
{
    static AudioSource Source(string path)
    {
        return GameObject.Find(path).GetComponent<AudioSource>();
    }

    /// <summary>The last clip of each effect source that has played one, with its volume, and
    /// "playing" while it plays.</summary>
    static string Effects()
    {
        // Sources are listed in order Effect1 to Effect4, and a source with no clip is skipped.
        // The invariant culture keeps the decimal point, so a clip "click" at volume 0.25 that has
        // ended reads "click 0.25".
        return string.Join(", ", Enumerable.Range(1, 4).Select(i => Source("SoundManager/Effect" + i))
            .Where(a => a.clip != null)
            .Select(a => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.00}{2}", a.clip.name, a.volume, a.isPlaying ? " playing" : "")));
    }

    /// <summary>Runs the game until the minute of music next reaches time t, and gives its volume.</summary>
    static float VolumeAt(Session s, AudioSource music, float t)
    {
        // Adding 60 before the modulo keeps the span positive when t lies behind the current time:
        // at time 50 and t 30 it runs (30 - 50 + 60) % 60 = 40 seconds. At time 10 and t 30 it
        // runs 20 seconds.
        s.Player.Run((t - music.time + 60f) % 60f);
        return music.volume;
    }

    [Fact]
    public void MusicLoopsWithItsFadesAtTheMusicVolumeAndTheToggleMutesIt()
    {
        using (Session s = new Session())
        {
            PlayerPrefs.SetFloat("music_volume", 0.8f);
            s.ToMainMenu();
            AudioSource music = Source("SoundManager/Music");
            // Thirty seconds in lies outside both fades, so the full setting is expected.
            Assert.Equal(0.8f, VolumeAt(s, music, 30f));
            // One second into the two-second fades the volume is half the setting.
            Assert.InRange(VolumeAt(s, music, 59f), 0.35f, 0.45f);
            Assert.InRange(VolumeAt(s, music, 1f), 0.35f, 0.45f);
            Assert.True(music.isPlaying);
            // Muted in the frame of the click, as the host's click delivers it.
            VolumeAt(s, music, 10f);
            GameObject.Find("Menu/Music").SendMessage("OnClick");
            Assert.Equal(0f, music.volume);
        }
    }

    [Fact]
    public void NamedSoundsPlayAtTheSoundVolume()
    {
        using (Session s = new Session())
        {
            PlayerPrefs.SetFloat("sound_volume", 0.5f);
            s.ToNewGame();
            s.NextTurn();
            // Only one source holds a clip after the turn, and it has already finished by the time
            // NextTurn returns.
            Assert.Equal("new_turn 0.50", Effects());

            s.Do("swipe up", "wait 1");
            s.Do("tap Scene1/Middleground/Tile(Clone)#3");
            // Only one entry is expected, so the tile's sound must have taken the source that held
            // new_turn rather than a second one.
            Assert.Equal("tile_plain 0.50 playing", Effects());
        }
    }

    [Theory]
    [InlineData("Game.m_maxTurnCount=1", "win 1.00")]
    [InlineData("Game.m_lowerPopulationThreshold=100000", "lose 1.00")]
    public void TheGamesEndPlaysWinOrLose(string setting, string sound)
    {
        // Each override makes the first turn end the game. No sound volume is set, so the end
        // sound plays at 1.00; Contains allows other effects in the list.
        using (Session s = new Session(1280, 720, setting).ToNewGame())
        {
            s.NextTurn();
            Assert.Contains(sound, Effects());
        }
    }

    [Fact]
    public void ClickingAButtonPlaysTheClickSoundInEachScene()
    {
        using (Session s = new Session().ToMainMenu())
        {
            s.Do("click Records");
            // The Records button is expected to leave every effect source without a clip, while
            // Leaderboard plays the click.
            Assert.Equal("", Effects());
            s.Do("click Leaderboard");
            Assert.Equal("click 1.00", Effects());

            s.Do("click NewGame", "wait 3", "type Name Ann", "wait 6", "click TutorialUI/Close");
            Assert.Equal("click 1.00", Effects());
            // The same check runs after a new game and after going back through the in-game menu's
            // Restart, so each scene has its own click handling.
            s.Do("click MenuButton", "click MenuUI/Restart", "wait 1", "click Leaderboard");
            Assert.Equal("click 1.00", Effects());
        }
    }

    [Fact]
    public void SettingsSlidersSetTheVolumesAndPlayThePreview()
    {
        using (Session s = new Session().ToMainMenu())
        {
            AudioSource preview = Source("SoundSettingHelper");
            // The preview plays on the SoundSettingHelper object's own source at the slider's
            // value, and the music slider changes the music source straight away.
            s.Do("click Setting", "slide SoundVolume 0.25");
            Assert.True(preview.isPlaying);
            Assert.Equal(0.25f, preview.volume);
            s.Do("slide MusicVolume 0.5");
            Assert.Equal(0.5f, Source("SoundManager/Music").volume);

            s.Do("click SettingUI/Close", "click Leaderboard");
            // The click now plays at 0.25, so the sound slider's value reaches the effect sources.
            Assert.Equal("click 0.25", Effects());
        }
    }

    [Fact]
    public void ASoundIsDroppedWithAWarningWhileEverySourceIsBusy()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // Five requests in one frame meet only four sources, so the fifth is dropped and a
            // warning is logged to Output.
            for (int i = 0; i < 5; i++)
            {
                SoundManager.Singleton.PlaySound("click");
            }
            Assert.Equal(4, Enumerable.Range(1, 4).Count(i => Source("SoundManager/Effect" + i).isPlaying));
            Assert.Contains("too many simultaneous sounds", s.Output);
            // After a second the clicks have ended, so Effect1 is free and takes the next sound.
            s.Do("wait 1");
            SoundManager.Singleton.PlaySound("click");
            Assert.True(Source("SoundManager/Effect1").isPlaying);
        }
    }
}
