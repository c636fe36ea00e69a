/*
 * Checks which narration clips the sound manager plays for shots and distances. It starts the
 * game, waits for the bundle info to load, then reads back the clip names its sound items hold
 * over the frames after each call. Tests share the manager fetched once in the constructor and run
 * with the system language set to Korean, which Dispose restores to English before shutting the
 * game down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Define;
using Xunit;

// Part 006's sound choice (SoundManager): the narration clips picked, loaded from the downloaded "sound" bundle.
[Collection("Engine")]
public class SoundChoiceTests : IDisposable
{
    private readonly GameHost game = new GameHost();
    private readonly SoundManager sound;

    public SoundChoiceTests()
    {
        game.Start();
        // Waits, within RunUntil's limit of 600, until the asset bundle info exists; the assertion
        // fails setup if it never appears.
        Assert.True(StandIn.RunUntil(() => AssetBundleInfo.i != null, 600));
        sound = SoundManager.Instance;
        StandIn.RunFrames(2);
        // Korean is needed because the distance clips are narrated only for that language, as the
        // last test shows.
        StandIn.SystemLanguage = SystemLanguage.Korean;
    }

    public void Dispose()
    {
        StandIn.SystemLanguage = SystemLanguage.English;
        game.Dispose();
    }

    // The clips that the manager's sound items play, in order.
    private List<string> Heard(Action play)
    {
        var heard = new List<string>();
        play();
        for (int frame = 0; frame < 10; frame++)
        {
            foreach (SoundItem item in sound.GetComponentsInChildren<SoundItem>())
            {
                AudioClip clip = item.GetComponent<AudioSource>().clip;
                // A name is added only when it differs from the last one taken, so a clip that
                // stays on its source for several frames is listed once.
                if (clip != null && (heard.Count == 0 || heard[heard.Count - 1] != clip.name))
                    heard.Add(clip.name);
            }
            StandIn.Frame();
        }
        return heard;
    }

    [Fact]
    public void AShotFromTheSandNamesThePlayerTheDistanceAndTheBunker()
    {
        Assert.Equal(new[] { "1P", "Meter (30)", "BunkerShot" }, Heard(() => sound.PlayNormalShotSound(1, 30, GroundAttributes.bunker, true)));
        Assert.Equal(new[] { "1P", "Meter (30)" }, Heard(() => sound.PlayNormalShotSound(1, 30, GroundAttributes.fairway, true)));
    }

    [Fact]
    public void TheDistanceIsNarratedInMetersFromOneToAHundredInKoreanOnly()
    {
        Assert.Equal(new[] { "1P", "Meter (30)" }, Heard(() => sound.PlayDistanceSound(1, 30)));
        // A distance of -5 is narrated as one meter and 150 is not narrated at all; a false third
        // argument drops the distance clip.
        Assert.Equal(new[] { "1P", "Meter (1)" }, Heard(() => sound.PlayDistanceSound(1, -5)));
        Assert.Equal(new[] { "1P" }, Heard(() => sound.PlayDistanceSound(1, 150)));
        Assert.Equal(new[] { "1P" }, Heard(() => sound.PlayDistanceSound(1, 30, false)));
        StandIn.SystemLanguage = SystemLanguage.English;
        Assert.Empty(Heard(() => sound.PlayDistanceSound(1, 30)));
    }
}
