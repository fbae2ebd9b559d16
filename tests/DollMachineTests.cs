/*
 * Tests a doll-grabbing machine scene by building it from a seed, driving it through typed
 * commands (`Do`) or single frames (`Frame`), then checking object state and the scene's log. The
 * helpers stack: `Play` builds the scene and waits past the opening preview, `GrabAt` runs one
 * full grab round at a given x, and `Said` and `Line` read the log back. Tests run one at a time,
 * which matters because they share global state such as `UnityEngine.Random` and `PlayerPrefs`.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that the example builds, through its typed input.
public class DollMachineTests
{
    // Seed 1 places BlueRabbit at x 100 and Duck at x 200; the targets are BlueRabbit and RedBear.
    static DollMachine Play(bool slip = false)
    {
        var m = DollMachine.Build(1);
        // Every kind's SuccessRate is forced to 0 or 1, so the flag decides the outcome: the slip
        // test expects the doll to fall back, while the others expect it to reach the box.
        foreach (var kind in m.dolls.dollDataList) kind.SuccessRate = slip ? 0 : 1;
        // 4.5 seconds is past the task preview; at 4.1 the claw is still at step 0, and by 4.3 it
        // is at step 1 and ready.
        m.Do("wait 4.5");
        return m;
    }

    static void GrabAt(DollMachine m, float x)
    {
        // The move time is the distance divided by 200, so a claw at -300 aiming for 100 gets
        // "right 2". InvariantCulture keeps the decimal point a dot in any locale.
        m.Do("right " + ((x - m.clip.transform.localPosition.x) / 200).ToString(CultureInfo.InvariantCulture));
        m.Do("grab");
        // Twelve seconds covers a whole round: descending, closing, rising, carrying to the box,
        // opening, and back to idle.
        m.Do("wait 12");
    }

    // What the output said of one thing, in order.
    static List<string> Said(DollMachine m, string label)
    {
        // Drops the first nine characters of every log line, keeps only lines of the form "label:
        // value" and returns the values in order, so "claw: rising" gives "rising".
        return m.log.Select(l => l.Substring(9)).Where(l => l.StartsWith(label + ": ")).Select(l => l.Substring(label.Length + 2)).ToList();
    }

    static int Line(DollMachine m, string text)
    {
        // Returns -1 when no line matches; the tests compare these indexes to check the order of
        // events.
        return m.log.FindIndex(l => l.EndsWith(text));
    }

    [Fact]
    public void AGrabRoundCarriesTheDollToTheBoxAndMarksIt()
    {
        var m = Play();
        // Slot 2 holds BlueRabbit in the seed-1 layout.
        var rabbit = m.dolls.dollPosChild[2];
        GrabAt(m, 100);

        // The left jaw reports the doll it touched in its own slot.
        Assert.Same(rabbit, m.clip.leftDoll);
        Assert.Equal(new[] { "stopped", "idle", "stopped", "descending", "closing", "rising", "carrying to the box", "opening", "idle", "stopped", "idle" }, Said(m, "claw"));
        // One grab takes the coins from 10 to 8, so a round costs 2.
        Assert.Equal(new[] { "10", "8" }, Said(m, "coins"));
        Assert.Equal(new[] { "0", "1" }, Said(m, "grabs"));
        Assert.Equal(new[] { "nothing", "BlueRabbit", "nothing" }, Said(m, "held"));
        Assert.Equal(new[] { "hidden", "success mark", "hidden" }, Said(m, "mark"));
        Assert.Equal("RedBear", Said(m, "targets left").Last());
        // A delivered doll is reparented under the box and deactivated.
        Assert.Same(m.box.transform, rabbit.transform.parent);
        Assert.False(rabbit.activeSelf);

        // The duck is not a target.
        GrabAt(m, 200);
        // Grabbing a non-target shows the fail mark and leaves the remaining targets unchanged.
        Assert.Equal(new[] { "hidden", "success mark", "hidden", "fail mark", "hidden" }, Said(m, "mark"));
        Assert.Equal("RedBear", Said(m, "targets left").Last());
    }

    [Fact]
    public void ARisingDollIsDescribedByItsColourThenItsKind()
    {
        var m = Play();
        GrabAt(m, 100);
        Assert.Equal(new[] { "silent", "plays blue", "plays rabbit", "silent" }, Said(m, "describe"));
        // `InRange` here checks that the colour clip is logged after the claw starts rising and
        // before the kind clip.
        Assert.InRange(Line(m, "describe: plays blue"), Line(m, "claw: rising"), Line(m, "describe: plays rabbit"));
        Assert.True(Line(m, "describe: plays rabbit") < Line(m, "claw: carrying to the box"));

        // A kind with no colour clip plays its kind's clip alone.
        GrabAt(m, 200);
        // The first round logged four describe entries (indices 0–3), so the duck round starts at
        // index 4.
        Assert.Equal("plays duck", Said(m, "describe")[4]);
        Assert.Equal("silent", Said(m, "describe")[5]);
    }

    [Fact]
    public void ADollMaySlipWhileRisingAndFallsBack()
    {
        var m = Play(slip: true);
        var rabbit = m.dolls.dollPosChild[2];
        m.Do("right 2");
        // Reseeding just before the grab makes the slip roll repeat on every run.
        UnityEngine.Random.InitState(1);
        m.Do("grab");
        m.Do("wait 12");

        // Sound 14 marks the slip and falls between rising and carrying.
        Assert.InRange(Line(m, "sound source: plays sound 14"), Line(m, "claw: rising"), Line(m, "claw: carrying to the box"));
        Assert.Equal(new[] { "nothing", "BlueRabbit", "nothing" }, Said(m, "held"));
        // A slipped doll goes back under its own slot, at (100, -360, 0), and no mark is shown.
        Assert.Same(m.dolls.dollPos[2].transform, rabbit.transform.parent);
        Assert.Equal(new Vector3(100, -360, 0), rabbit.transform.position);
        Assert.Equal(new[] { "hidden" }, Said(m, "mark"));
        // A failed round still counts as a grab and returns the claw to step 1.
        Assert.Equal(1, m.clip.holdTime);
        Assert.Equal(1, m.clip.step);

        // Knocked off the claw after the roll, the doll is let go and the slip finds nothing to drop.
        m.Do("right 2");
        UnityEngine.Random.InitState(1);
        m.Do("grab");
        while (m.clip.step != 4) m.Frame();
        m.Do("wait 0.1");
        rabbit.transform.localPosition += new Vector3(300, 0, 0);
        m.Do("wait 4");
        Assert.Equal(2, m.clip.holdTime);
    }

    [Fact]
    public void TheTaskPreviewShowsThenCollectingEveryTargetWins()
    {
        var m = DollMachine.Build(1);
        foreach (var kind in m.dolls.dollDataList) kind.SuccessRate = 1;
        m.Do("wait 4.1");
        Assert.Equal(0, m.clip.step);
        // At 4.1 s the prompt is still up and the claw is held at step 0.
        Assert.True(m.game.isPrompt);
        m.Do("wait 0.2");
        Assert.Equal(1, m.clip.step);
        Assert.Equal(new[] { "shown", "hidden" }, Said(m, "task preview"));

        GrabAt(m, 100);
        Assert.Equal(new[] { "hidden" }, Said(m, "SuccessPanel"));
        // RedBear's x is read from the scene, because the layout note only fixes the rabbit and
        // the duck.
        GrabAt(m, m.dolls.dollPosChild.First(d => d.name == "RedBear").transform.position.x);
        // The success panel appears only once both targets are in the box.
        Assert.Equal(new[] { "hidden", "shown" }, Said(m, "SuccessPanel"));
        Assert.True(m.game.gameSuccess);

        m.Do("esc");
        Assert.True(m.quit);
        // Escape after a win quits at once; the exit panel is never shown.
        Assert.Equal(new[] { "hidden" }, Said(m, "ExitPanel"));
    }

    [Fact]
    public void TooFewCoinsEndTheGame()
    {
        var m = Play();
        // The last grab stops the claw; StopJudge keeps it stopped until the box has taken the doll.
        m.clip.MAX_HOLD_TIME = 1;
        m.Do("right 2");
        m.Do("grab");
        while (m.clip.holdTime == 0 || m.clip.step != 0) m.Frame();
        m.clip.StopJudge();
        // The claw stays stopped past 2.6 s and is released by 3.1 s.
        m.Do("wait 2.6");
        Assert.Equal(0, m.clip.step);
        m.Do("wait 0.5");
        Assert.Equal(1, m.clip.step);

        // One coin is less than the 2 a grab costs.
        m.data.coinNum = 1;
        m.Do("grab");
        m.Do("wait 2");
        Assert.Equal(new[] { "hidden", "shown" }, Said(m, "FailPanel"));
        Assert.Equal(0, m.clip.step);
        // The refused grab shows the fail panel, leaves the claw at step 0 and takes no coin.
        Assert.Equal(1, m.data.coinNum);

        m.Do("esc");
        Assert.True(m.quit);
    }

    [Fact]
    public void EscapeOpensAndClosesTheExitPromptOnlyInPlay()
    {
        var m = DollMachine.Build(1);
        // Both Escapes are ignored: the first falls in the intro, and the second comes before the
        // grab button has been shown.
        m.Do("esc");
        m.Do("wait 4.5");
        // Until the grab button has been shown to the player, Escape does nothing.
        m.Do("esc");
        Assert.Equal(new[] { "hidden" }, Said(m, "ExitPanel"));

        m.Do("grab");
        m.Do("esc");
        m.Do("esc");
        m.Do("esc");
        // After the grab, each Escape toggles the exit panel.
        Assert.Equal(new[] { "hidden", "shown", "hidden", "shown" }, Said(m, "ExitPanel"));
        m.Do("yes");
        Assert.True(m.quit);
    }

    [Fact]
    public void TheSoundSwitchSilencesEverySourceAndSetsFixedLevels()
    {
        var m = Play();
        var a = m.audio;
        var sources = new[] { a.describePlayer, a.player, a.bgmPlayer, a.machinePlayer };
        // The saved switch starts at 1 (sound on).
        Assert.Equal(1, PlayerPrefs.GetInt("AudioSwitch"));
        m.Do("sound");
        Assert.All(sources, s => Assert.Equal(0, s.volume));
        Assert.Equal(0, PlayerPrefs.GetInt("AudioSwitch"));
        m.Do("sound");
        // Turning sound back on sets these fixed levels for the describe, effects, music and
        // machine sources.
        Assert.Equal(new[] { 0.2f, 0.5f, 0.5f, 1f }, sources.Select(s => s.volume));
        Assert.Equal(1, PlayerPrefs.GetInt("AudioSwitch"));
        Assert.Equal(new[] { "sound on", "sound off", "sound on" }, Said(m, "sound switch"));
    }

    [Fact]
    public void TheRockerKeepsTheClawInRangeAndBlocksTheGrab()
    {
        var m = Play();
        m.Do("left 1");
        Assert.Equal(-300, m.clip.transform.localPosition.x);
        m.Do("right 4");
        Assert.Equal(270, m.clip.transform.localPosition.x);

        // While the rocker is held, a click leaves the claw at step 1; once the rocker is
        // released, the click starts a grab (step 0).
        m.clip.ClipHorizontalMove(1);
        m.button.OnClick();
        Assert.Equal(1, m.clip.step);
        m.clip.ClipHorizontalMove(0);
        m.button.OnClick();
        Assert.Equal(0, m.clip.step);
    }

    [Fact]
    public void AMissTouchesTheFloorAndCarriesNothing()
    {
        var m = Play();
        // 270 is the right-hand limit and has no doll under it.
        GrabAt(m, 270);
        // The claw dropped its full length to the floor, about 750 units.
        Assert.InRange(m.clip.MAX_CLIP_LENGTH, 740, 760);
        Assert.Equal(new[] { "nothing" }, Said(m, "held"));
        Assert.Equal(new[] { "hidden" }, Said(m, "mark"));
        // A miss still uses one grab.
        Assert.Equal(1, m.clip.holdTime);
        Assert.Equal(1, m.clip.step);
    }

    static GameObject Make(string name)
    {
        return new GameObject(name);
    }

    // Parts that code outside the first commit calls, each called as that caller would.
    [Fact]
    public void ThePartsCalledFromOutsideDoTheirWork()
    {
        var m = Play();

        var panel = Make("CoinPanel").AddComponent<CoinPanel>();
        panel.collector = Make("Collector");
        panel.collector.transform.SetParent(panel.transform);
        // Collected coins are expected to travel to this local position.
        panel.collector.transform.localPosition = new Vector3(100, 50, 0);
        for (int i = 0; i < 5; i++)
        {
            panel.coinObjs[i] = Make("Coin");
            panel.coinObjs[i].transform.SetParent(panel.transform);
        }
        var collector = Make("CoinCollector").AddComponent<CoinCollector>();
        // The collector is a trigger, and the coin has a collider tagged "coin".
        collector.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        var coin = Make("Coin");
        coin.tag = "coin";
        coin.AddComponent<BoxCollider2D>();
        var tip = Make("Tip").AddComponent<GetCoinTip>();
        tip.numText = tip.gameObject.AddComponent<Text>();
        var bonus = Make("Bonus").AddComponent<MouseCoinBonus>();
        // Sprites are named by digit, so the shown number can be read from the sprite name.
        bonus.numSpr = Enumerable.Range(0, 10).Select(i => new Sprite { name = "digit " + i }).ToArray();
        for (int i = 0; i < 2; i++)
        {
            bonus.numberList.Add(Make("Digit"));
            bonus.numberList[i].AddComponent<Image>();
        }
        // The tens digit starts hidden.
        bonus.numberList[1].SetActive(false);
        var mouse = Make("mouse").AddComponent<AnimationPlayerController>();
        var cat = Make("cat").AddComponent<AnimationPlayerController>();
        foreach (var a in new[] { mouse, cat })
        {
            a.gameObject.AddComponent<Image>();
            a.childAni = Make("ChildAni");
            a.selfSprGroup = new[] { new Sprite(), new Sprite() };
        }
        cat.selfChildIma = Make("CatChild").AddComponent<Image>();
        cat.childSprGroup = new[] { new Sprite(), new Sprite() };
        var slow = Make("Slow").AddComponent<AniSpeedControler>();
        slow.gameObject.AddComponent<Animator>();
        var still = Make("Still").AddComponent<AniSpeedControler>();
        still.gameObject.AddComponent<Animator>();
        // A playSpeed of 0 is expected to leave the animator's speed at 1; the other controller
        // keeps its default.
        still.playSpeed = 0;
        var boat = Make("Boat").AddComponent<BoatShake>();
        // This wait lets the new components run their first frames.
        m.Do("wait 0.3");

        panel.CollectCoin(1);
        // Index 5 is out of range for five coins and changes nothing.
        panel.CollectCoin(5);
        Assert.Equal(new[] { false, true, false, false, false }, panel.coinState);
        m.Do("wait 1.1");
        // After about a second, coin 1 sits on the collector.
        Assert.Equal(new Vector3(100, 50, 0), panel.coinObjs[1].transform.localPosition);
        Assert.False(panel.AllCollected());
        foreach (var i in new[] { 0, 2, 3, 4 }) panel.CollectCoin(i);
        Assert.True(panel.AllCollected());

        // Unity's overloaded `==` reports a destroyed object as null, so this checks that the
        // collector destroyed the coin.
        Assert.True(coin == null);

        tip.GetCoin(5);
        m.Do("wait 0.02");
        Assert.Contains("5coin", tip.numText.text);
        // Showing the tip plays sound 25.
        Assert.Equal("plays sound 25", Said(m, "sound source").Last());
        m.Do("wait 1");
        tip.SetText("more");
        Assert.Equal("more", tip.numText.text);
        m.Do("wait 2.1");
        // The tip hides itself about three seconds after showing.
        Assert.False(tip.gameObject.activeSelf);

        bonus.SetBonusNum(12);
        m.Do("wait 1");
        // 12 is stored least significant digit first, which also reveals the tens digit.
        Assert.Equal(new[] { 2, 1 }, bonus.numList);
        Assert.True(bonus.numberList[1].activeSelf);
        Assert.Equal("digit 1", bonus.numberList[1].GetComponent<Image>().sprite.name);

        mouse.Play = true;
        cat.Play = true;
        m.Do("wait 0.3");
        Assert.True(mouse.childAni.activeSelf);
        Assert.True(mouse.GetComponent<Image>().enabled);
        Assert.Same(mouse.selfSprGroup[1], mouse.GetComponent<Image>().sprite);
        // The cat hides its own image while playing.
        Assert.False(cat.GetComponent<Image>().enabled);
        // Play stops the child animation.
        var childFrame = cat.selfChildIma.sprite;
        m.Do("wait 0.2");
        // The cat's child frame stays fixed while Play is on.
        Assert.Same(childFrame, cat.selfChildIma.sprite);

        Assert.Equal(0.2f, slow.GetComponent<Animator>().speed);
        Assert.Equal(1, still.GetComponent<Animator>().speed);

        var angles = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            m.Do("wait 0.02");
            float z = boat.transform.localEulerAngles.z;
            // Euler angles run from 0 to 360, so values over 180 are turned negative. The 300
            // samples span 6 seconds, and the swing reaches about ±10 degrees.
            angles.Add(z > 180 ? z - 360 : z);
        }
        Assert.InRange(angles.Min(), -10.3f, -9.7f);
        Assert.InRange(angles.Max(), 9.7f, 10.3f);

        var shake = m.box.GetComponent<BoxShake>();
        shake.StartBoxScaleShake(false);
        m.Do("wait 1");
        var scale = m.box.transform.localScale;
        m.Do("wait 1.5");
        // A shake started with false settles within 2.5 s and switches to light sprite 1.
        Assert.Equal(scale, m.box.transform.localScale);
        Assert.Same(shake.lightSprs[1], shake.light.sprite);
        shake.StartBoxScaleShake(true);
        Assert.Same(shake.lightSprs[0], shake.light.sprite);
        var scales = new List<float>();
        for (int i = 0; i < 50; i++)
        {
            m.Do("wait 0.02");
            scales.Add(m.box.transform.localScale.x);
        }
        // With true, the light switches to sprite 0 and the scale keeps changing by more than
        // 0.05.
        Assert.True(scales.Max() - scales.Min() > 0.05f);

        var audio = m.audio;
        var before = audio.player.clip;
        audio.AudioPlay(26);
        // Index 26 leaves the effects clip unchanged.
        Assert.Same(before, audio.player.clip);
        audio.AudioPlay("sound 7", true);
        Assert.Equal("sound 7", audio.player.clip.name);
        Assert.True(audio.player.loop);
        audio.BGMPlay(0);
        Assert.True(audio.bgmPlayer.isPlaying);
        // A negative index stops the music; the same holds for the machine source below.
        audio.BGMPlay(-1);
        Assert.False(audio.bgmPlayer.isPlaying);
        audio.PlayMachineAudio(1, true);
        Assert.Equal("machine 1", audio.machinePlayer.clip.name);
        audio.PlayMachineAudio(-1, false);
        Assert.False(audio.machinePlayer.isPlaying);
    }
}
