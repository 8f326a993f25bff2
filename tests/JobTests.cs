/*
 * Drives the game end to end through command lines and checks the results in captured console
 * output, saved PlayerPrefs and live scene objects. The constructor redirects Console to a private
 * writer, points PlayerPrefs at a new temp file, then boots, so every test starts with no saved
 * keys. Do feeds command lines to Program.Run in order. Script, Find, Skin and Animation read back
 * the state that those commands leave. Dispose removes the temp file and fails the test if any
 * captured text contains "Exception".
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One short test a job a player does, then the rules those jobs rest on. Each runs the example's own
/// scenes and commands from a fresh start, with its own PlayerPrefs file.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Receives everything written to Console, including Debug.Log lines and every
    /// AndroidJavaObject call line, so assertions can search it as one string.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Must come before Boot so the lines printed while the first scene starts are captured
        // too.
        Console.SetOut(output);
        // A fresh name for each test keeps one test's saved coins and skins from reaching another,
        // and it is set before Boot so the boot reads the empty file.
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Program.Boot();
    }

    public void Dispose()
    {
        // Removes the temp file so keys written in this test don't pile up; it runs even after a
        // failed assertion.
        File.Delete(PlayerPrefs.file);
        // Any text containing "Exception" anywhere in the captured output fails the test, even
        // when no assertion looked at it.
        Assert.DoesNotContain("Exception", Log);
    }

    string Log => output.ToString();
    /// <summary>
    /// Escapes the line so characters such as parentheses in "(1001)" match literally; the result
    /// is the number of non-overlapping occurrences in the whole log.
    /// </summary>
    int Count(string line) => Regex.Matches(Log, Regex.Escape(line)).Count;
    static void Do(params string[] lines) => Array.ForEach(lines, Program.Run);
    /// <summary>
    /// The game's main scripts are all read from the object named GameManage, so this throws if
    /// that object is absent from the current scene.
    /// </summary>
    static T Script<T>() => Program.Find("GameManage").GetComponent<T>();
    static Transform Find(string name) => Program.Find(name)?.transform;
    /// <summary>
    /// The worn skin is the first child of bodyPos; other tests check that bodyPos keeps only one
    /// child, so this is the skin now in use.
    /// </summary>
    static Transform Skin() => Find("bodyPos").GetChild(0);
    /// <summary>
    /// The tests rely on this text starting with "animator" and the current state, and ending with
    /// "dance=" and a number.
    /// </summary>
    static string Animation(Transform t) => t.GetComponent<Animator>().ToString();
    static void StartRun() => Do("click gameManage.game");

    [Fact]
    public void MenuOpens()
    {
        // The coin count is written before a second boot, so the menu built by that boot must show
        // 1234.
        PlayerPrefs.SetInt("coin", 1234);
        Program.Boot();
        var gm = Script<gameManage>();
        Assert.Equal("1234", gm.coinText.text);
        Assert.True(gm.mainUI.activeSelf);
        Assert.All(new[] { gm.shopUI, gm.lyUI, gm.btn_out, gm.textPlay, gm.noMoneyUI,
            Find("Player").Find("body/school").gameObject, Find("Player").Find("Main Camera").gameObject },
            g => Assert.False(g.activeSelf));
        Assert.Equal("char0(Clone)", Skin().gameObject.name);
        // Compared to three decimal places; skin five is the one skin that stands at zero instead.
        Assert.Equal(0.171f, Skin().localPosition.y, 3);
        Assert.Contains("play music00 on music", Log);
        // Skin zero starts owned and shows the use label, and the other five show the buy label.
        Assert.Equal(new[] { "使用", "购买", "购买", "购买", "购买", "购买" }, Script<shop>().btn_state.Select(t => t.text));
        Assert.Equal("-1000", Script<shop>().pieceText[1].text);
        Assert.Equal("-4000", Script<ly>().piectText.text);
        Assert.Equal("6000", Script<ly>().rewardText.text);
    }

    [Fact]
    public void MenuNavigation()
    {
        var gm = Script<gameManage>();
        Do("click gameManage.shop");
        Assert.True(gm.shopUI.activeSelf && gm.btn_out.activeSelf);
        Assert.False(gm.mainUI.activeSelf);
        gm.coinText.transform.parent.gameObject.SetActive(false);
        Do("click gameManage.exit");
        Assert.True(gm.mainUI.activeSelf && gm.coinText.transform.parent.gameObject.activeSelf);
        Assert.False(gm.shopUI.activeSelf || gm.lyUI.activeSelf || gm.btn_out.activeSelf);
        // With a fresh prefs file the first exit gives the 200 free coins checked in
        // FreeCoinsOncePerCooldown, and the coin panel that was hidden just before is shown again.
        Assert.Equal("200", gm.coinText.text);
        Assert.Equal(2, Count("play music00 on music"));
        Do("click gameManage.levelSelect");
        Assert.False(gm.mainUI.activeSelf);
    }

    [Fact]
    public void CheatKeys()
    {
        // The short wait lets the key press be handled before the coins are read.
        Do("key Insert", "wait 0.1");
        Assert.Equal(10000, PlayerPrefs.GetInt("coin"));
        Assert.Equal("10000", Script<gameManage>().coinText.text);
        Do("key Delete");
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        // Delete clears every key, so the owned flag for skin zero goes along with the coins.
        Assert.Equal(0, PlayerPrefs.GetInt("char00"));
    }

    [Fact]
    public void SkinShopSellsAndWears()
    {
        var sh = Script<shop>();
        Do("key Insert", "click shop.buy 2");
        // With 10000 coins from Insert, skin two costs 2000, so 8000 remain.
        Assert.Equal(8000, PlayerPrefs.GetInt("coin"));
        Assert.Equal("8000", sh.coinText.text);
        Assert.Equal("您获得了新皮肤", sh.textPlay.text);
        Assert.True(sh.textPlay.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("char02"));
        Assert.Equal(new[] { "使用", "购买", "使用" }, sh.btn_state.Take(3).Select(t => t.text));
        // The button row of the worn skin is hidden and the row of the skin it replaced comes
        // back.
        Assert.False(sh.btn_state[2].transform.parent.gameObject.activeSelf);
        Assert.True(sh.btn_state[0].transform.parent.gameObject.activeSelf);
        Assert.Equal(1, Find("bodyPos").childCount);
        Assert.Equal("char2(Clone)", Skin().gameObject.name);
    }

    [Fact]
    public void ShopWearsAnOwnedSkinFreeAndSkinFiveStandsLow()
    {
        Do("key Insert", "click shop.buy 5");
        // Buying skin five costs 5000 of the 10000 and places it at height zero.
        Assert.Equal(0, Skin().localPosition.y);
        Do("click shop.buy 0");
        // Skin zero is already owned, so wearing it again leaves the coins at 5000 and sets
        // charNum back to 0.
        Assert.Equal(5000, PlayerPrefs.GetInt("coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("charNum"));
        Assert.Equal("char0(Clone)", Skin().gameObject.name);
    }

    [Fact]
    public void SkinRowSlider()
    {
        Do("click gameManage.shop", "slide 0.25");
        // A slider value of 0.25 puts the skin row at x 120.
        Assert.Equal("(120.00, -30.00, 0.00)", Find("pfBox").localPosition.ToString());
    }

    [Fact]
    public void PaidDance()
    {
        var dance = Script<ly>();
        Do("key Insert", "click gameManage.ly");
        // The dance music must not start merely from opening the dance panel.
        Assert.Equal(0, Count("music01"));
        Do("click ly.lyStart");
        // 10000 minus the 4000 dance price plus an immediate 50 gives 6050.
        Assert.Equal("6050", dance.coinText.text);
        Assert.Equal("+50", Find("TextCoinAdd").GetComponent<Text>().text);
        Assert.False(dance.btn_ly.activeSelf || dance.piectText.gameObject.activeSelf);
        Assert.Contains("play music01 on music", Log);
        Do("wait 2.1");
        Assert.Matches("dance=[1-9]$", Animation(Skin()));
        // Leaving the panel sets the dance back to 0, but re-entering later shows the dance again,
        // so the paid session outlives the exit.
        Do("click gameManage.exit", "wait 2.1");
        Assert.EndsWith("dance=0", Animation(Skin()));
        Do("click gameManage.ly", "wait 15");
        Assert.Matches("dance=[1-9]$", Animation(Skin()));
        // 6050 plus one more 50 during the waits, plus the 200 free coins from the first exit,
        // gives 6300.
        Assert.Equal(6100 + 200, PlayerPrefs.GetInt("coin"));
        Assert.Matches(@"^29m\d+s$", dance.timeShowText.text);
        // Ending the session at once brings back the start button and the price, and stops the
        // dance.
        dance.lyTime = 0;
        Do("wait 0.02");
        Assert.True(dance.btn_ly.activeSelf && dance.piectText.gameObject.activeSelf);
        Assert.EndsWith("dance=0", Animation(Skin()));
    }

    [Fact]
    public void DanceNeedsTheCoins()
    {
        var gm = Script<gameManage>();
        Do("click gameManage.ly", "click ly.lyStart");
        // With 200 or fewer coins the 4000 price can't be paid, so the warning shows and the start
        // button stays.
        Assert.True(gm.noMoneyUI.activeSelf && Script<ly>().btn_ly.activeSelf);
        Assert.Equal(200, PlayerPrefs.GetInt("coin"));
        Assert.Contains("play freeCoin on freeCoinS", Log);
        Assert.Equal(0, Count("music01"));
        Do("click gameManage.noMoneyUIClose");
        Assert.False(gm.noMoneyUI.activeSelf);
    }

    [Fact]
    public void FreeCoinsOncePerCooldown()
    {
        var free = Script<freeCoin>();
        Do("click gameManage.exit", "click gameManage.exit");
        Assert.Equal(200, PlayerPrefs.GetInt("coin"));
        Assert.Equal("200", free.coinText.text);
        // The cooldown is checked against real time rather than the simulated waits, so the test
        // shortens it and sleeps for real.
        free.freeCoinCD = 0.05f;
        Thread.Sleep(100);
        Do("click gameManage.exit");
        Assert.Equal(400, PlayerPrefs.GetInt("coin"));
        // After a reboot the coin text still shows 400, read back from the prefs file.
        Program.Boot();
        Do("click gameManage.exit");
        Assert.Equal("400", Script<freeCoin>().coinText.text);
    }

    [Fact]
    public void Play()
    {
        Do("click gameManage.game");
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        // Starting a run logs an ad request of type 7 with id 2001 and the matching activity call.
        Assert.Contains("调用广告了     7   2001", Log);
        Assert.Contains("activity UShowMultipleNativeInterstitialAd(2001)", Log);
    }

    [Fact]
    public void RunSpeedsUpToItsMax()
    {
        StartRun();
        Assert.StartsWith("animator run", Animation(Skin()));
        Do("wait 1");
        Transform player = Find("Player");
        // One second of running moves the player to about z -10, so the run heads toward negative
        // z at about 10 units a second.
        Assert.InRange(player.position.z, -10.6f, -9.4f);
        Assert.InRange(int.Parse(Find("scoreGame").GetComponent<Text>().text), 9, 11);
        var c = Script<control>();
        Do("wait 9.5");
        // After 10.5 seconds the speed has grown to 11, and once set to speedMax it stays there.
        Assert.Equal(11, c.speed);
        c.speed = c.speedMax;
        Do("wait 10.1");
        Assert.Equal(c.speedMax, c.speed);
    }

    [Fact]
    public void MovesOneAtATime()
    {
        StartRun();
        Transform body = Find("body");
        // The jump pressed during the left move is ignored, since the animation stays on the left
        // move.
        Do("press btn_left", "press btn_jump");
        Assert.StartsWith("animator pushL", Animation(Skin()));
        Do("wait 0.3");
        // Moving left pushes the body toward positive x, right toward negative x, and 2 seconds
        // later it is back within 0.1 of centre.
        Assert.True(body.localPosition.x > 1);
        Do("wait 2");
        Assert.InRange(body.localPosition.x, -0.1f, 0.1f);
        Do("press btn_right", "wait 0.3");
        Assert.True(body.localPosition.x < -1);
        Do("wait 2", "press btn_jump");
        Assert.StartsWith("animator jump", Animation(Skin()));
        Do("wait 1", "press btn_down");
        Assert.StartsWith("animator down", Animation(Skin()));
    }

    [Fact]
    public void JumpingClearsOnlyLowObstacles()
    {
        StartRun();
        var ui = Script<gameUI>();
        // A low obstacle hit while jumping leaves the run going.
        Do("press btn_jump", "send body OnTriggerEnter zhangaiDown");
        Assert.True(ui.gamesUI.activeSelf);
        Do("send body OnTriggerEnter pushObj");
        Assert.True(Find("pushObj").GetComponent<Animator>().enabled);
        Assert.True(Find("pushObj").Find("obj").GetComponent<Collider>().enabled);
        // A high obstacle hit while jumping ends the run, and the crash effect appears.
        Do("send body OnTriggerEnter zhangaiUp");
        Assert.False(ui.gamesUI.activeSelf);
        Assert.NotNull(Find("FX_zhangai_player"));
        Do("wait 1", "press btn_left");
        // After the crash, input no longer changes the hit animation.
        Assert.StartsWith("animator hitUp", Animation(Skin()));
    }

    [Fact]
    public void DuckingClearsOnlyHighObstacles()
    {
        StartRun();
        Do("press btn_down", "send body OnTriggerEnter zhangaiUp");
        Assert.True(Script<gameUI>().gamesUI.activeSelf);
        Do("send body OnTriggerEnter zhangaiDown");
        Assert.False(Script<gameUI>().gamesUI.activeSelf);
        Assert.StartsWith("animator hitDown", Animation(Skin()));
    }

    [Fact]
    public void TrackIsLaidAhead()
    {
        StartRun();
        Transform env = Find("Environment");
        // Four track pieces are laid 9 units apart ahead of the player.
        Assert.Equal(new[] { -9f, -18f, -27f, -36f }, Enumerable.Range(0, 4).Select(i => env.GetChild(i).position.z));
        // Setting createEnemyGL to 100 makes a zombie appear once every four new track pieces, as
        // the count check below expects.
        Script<create>().createEnemyGL = 100;
        Do("wait 10");
        Assert.Equal(-45f, env.GetChild(4).position.z);
        GameObject[] enemies = Host.Live().Where(g => g.name == "zomble(Clone)").ToArray();
        Assert.Equal((env.childCount - 4) / 4, enemies.Length);
        // Only the first zombie shows its TS child.
        Assert.True(enemies[0].transform.Find("TS").gameObject.activeSelf);
        Assert.False(enemies[1].transform.Find("TS").gameObject.activeSelf);
        // destroyObj keeps about 70 units behind the player along z, and obstacles it touches are
        // removed.
        Assert.InRange(Find("destroyObj").position.z - Find("Player").position.z, 69.5f, 70.5f);
        Do("send destroyObj OnTriggerEnter zhangaiDown");
        Assert.Null(env.GetChild(0).Find("zhangaiDown"));
    }

    [Fact]
    public void ZombieChasesBreaksAndEatsOnce()
    {
        StartRun();
        Script<create>().createEnemyGL = 100;
        Do("wait 4");
        Transform zombie = Find("zomble");
        float z = zombie.position.z;
        Do("wait 1");
        // A chasing zombie covers about 20 units a second.
        Assert.InRange(zombie.position.z - z, 19, 21);
        Do("send zomble OnTriggerEnter zhangaiUp");
        Assert.StartsWith("animator hit", Animation(zombie));
        // Breaking a high obstacle with a zombie gives 10 coins and plays the hit animation, then
        // slows it to 6 to 7.5 units a second for a while before it speeds up again.
        Assert.Equal("10", Find("coinGame").GetComponent<Text>().text);
        Assert.NotNull(Find("FX_zhangaiDestroy"));
        z = zombie.position.z;
        Do("wait 1");
        Assert.InRange(zombie.position.z - z, 6, 7.5f);
        Do("wait 1.5");
        z = zombie.position.z;
        Do("wait 1");
        Assert.InRange(zombie.position.z - z, 19, 21);
        Do("send zomble OnTriggerEnter Player");
        Assert.StartsWith("animator eat", Animation(zombie));
        Assert.False(Script<gameUI>().gamesUI.activeSelf);
        z = zombie.position.z;
        // A second catch and a later obstacle change nothing: the zombie stays still, the 10 coins
        // are saved once, and the die sound and the 1001 ad each happen once.
        Do("send zomble OnTriggerEnter Player", "send body OnTriggerEnter zhangaiDown", "wait 3");
        Assert.Equal(z, zombie.position.z);
        Assert.Equal(10, PlayerPrefs.GetInt("coin"));
        Assert.Equal(1, Count("play die"));
        Assert.Equal(1, Count("(1001)"));
    }

    [Fact]
    public void GameOver()
    {
        StartRun();
        var ui = Script<gameUI>();
        Transform player = Find("Player"), body = Find("body");
        Do("wait 1");
        float z = player.position.z;
        Do("send body OnTriggerEnter zhangaiDown");
        // On a crash the body is detached from the player.
        Assert.Null(body.parent);
        Assert.False(ui.gamesUI.activeSelf);
        Assert.Equal("0", ui.coinText.text);
        // The score equals the distance run, that is the absolute floor of the player's z.
        Assert.Equal("" + Mathf.Abs(Mathf.FloorToInt(z)), ui.scoreText.text);
        Assert.Equal(0, Count("play die"));
        // The die sound follows half a second after the crash and the game-over panel about two
        // seconds after it, with the 1001 ad.
        Do("wait 0.5");
        Assert.Contains("play die on GameManage", Log);
        Assert.False(ui.gameOverUI.activeSelf);
        Do("wait 1.5");
        Assert.True(ui.gameOverUI.activeSelf);
        Assert.Contains("activity UShowMultipleNativeInterstitialAd(1001)", Log);
        z = player.position.z;
        Do("wait 1");
        Assert.Equal(z, player.position.z);
    }

    [Fact]
    public void PauseHoldsTheRunAndButtonsLeave()
    {
        StartRun();
        var ui = Script<gameUI>();
        Transform player = Find("Player");
        Do("send body OnTriggerEnter zhangaiDown", "click gameUI.btnPause");
        // Pausing sets timeScale to 0, which also holds back the game-over panel of a run that has
        // already crashed.
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.pauseUI.activeSelf);
        float z = player.position.z;
        Do("wait 3");
        Assert.Equal(z, player.position.z);
        Assert.False(ui.gameOverUI.activeSelf);
        Do("click gameUI.btnResume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.pauseUI.activeSelf);
        Do("wait 2");
        Assert.True(ui.gameOverUI.activeSelf);
        Do("click gameUI.btnRestart");
        // Restart builds a new game scene, so a different gameUI instance is found.
        Assert.NotSame(ui, Script<gameUI>());
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Do("click gameUI.btnMainMenu");
        Assert.Equal("main", SceneManager.GetActiveScene().name);
        // Five 2001 ad requests pile up over this flow of start, pause, resume, restart and return
        // to menu.
        Assert.Equal(5, Count("调用广告了     7   2001"));
    }

    [Fact]
    public void CameraPulse()
    {
        StartRun();
        Camera cam = Find("Main Camera").GetComponent<Camera>();
        // A beat of 1.5 brings the field of view to 45, a beat of 0 brings it back to 60, and stop
        // resets it to 60 where it stays.
        Do("click cameraJump.begin", "beat 1.5", "wait 2");
        Assert.Equal(45, cam.fieldOfView, 1);
        Do("beat 0", "wait 2");
        Assert.Equal(60, cam.fieldOfView, 1);
        Do("beat 1.5", "wait 2", "click cameraJump.stop");
        Assert.Equal(60, cam.fieldOfView, 1);
        Do("wait 1");
        Assert.Equal(60, cam.fieldOfView, 1);
    }

    [Fact]
    public void Sounds()
    {
        Do("click soundResources.click", "click soundResources.perfect", "click soundResources.go",
            "click soundResources.ready", "click soundResources.die", "click soundResources.music 1");
        foreach (string clip in new[] { "click", "perfect", "go", "ready", "die" })
            Assert.Contains("play " + clip + " on GameManage", Log);
        Assert.Contains("play music01 on music", Log);
        // Music 1 prints no line of just "1", while music 5 does.
        Assert.DoesNotContain("\n1\n", Log);
        Do("click soundResources.music 5");
        Assert.Contains("\n1\n", Log);
        StartRun();
        Do("press btn_jump");
        Assert.Equal(1, Count("play jump on GameManage"));
        // A sound state with gl 0 doesn't play its clip, so the jump count stays at one.
        new sound { str = "jump", gl = 0 }.OnStateEnter(null, default, 0);
        Assert.Equal(1, Count("play jump on GameManage"));
    }

    [Fact]
    public void TimedCleanUp()
    {
        Do("key Insert", "click gameManage.ly", "click ly.lyStart", "send coinAddLy Over");
        // The Over message hides the coin gain display.
        Assert.False(Script<ly>().coinAddLy.activeSelf);
        StartRun();
        Do("send body OnTriggerEnter zhangaiDown", "click gameUI.btnPause", "wait 3");
        // The crash effect outlives three paused seconds and goes two seconds after resuming, so
        // its timer runs on scaled time.
        Assert.NotNull(Find("FX_zhangai_player"));
        Do("click gameUI.btnResume", "wait 2");
        Assert.Null(Find("FX_zhangai_player"));
    }

    [Fact]
    public void AdsAndBackKey()
    {
        Assert.Contains("activity UInitMultipleNativeInterstitialAd(activity, [YOUR_OPPO_AD_ID_1", Log);
        Assert.Contains("activity UInitMultipleNativeInterstitialAd(activity, [YOUR_OPPO_AD_ID_5", Log);
        Assert.Contains("activity UInitNativeBanner(activity, YOUR_OPPO_BANNER_AD_ID, YOUR_OPPO_OPEN_ID_3, 1, 2)", Log);
        Do("wait 11.6");
        // The banner is shown twice within the first 11.6 seconds.
        Assert.Equal(2, Count("activity UShowNativeBanner()"));
        SDKManager sdk = SDKManager.GetInstance();
        // Ad types 2 to 7 map in order to closing the banner and the five show calls checked
        // below, each passing id 9.
        for (ushort type = 2; type <= 7; type++) sdk.AdShowRequest_Unity(type, 9);
        foreach (string call in new[] { "UCloseBanner()", "UShowInterstitialAd(9)", "UShowInterstitialAd2(9)",
            "UShowReward(9)", "UShowNativeInterstitialAd(9)", "UShowMultipleNativeInterstitialAd(9)" })
            Assert.Contains("activity " + call, Log);
        Do("send SDKManager onAdClose x");
        Assert.Contains("WD_LOG--onAdClose--obj:x", Log);
        Do("click gameManage.game", "click gameUI.btnMainMenu", "wait 0.02");
        // After returning to the menu only one SDKManager remains, and it is the same instance as
        // before.
        Assert.Single(Host.Live(), g => g.GetComponent<SDKManager>() != null);
        Assert.Same(sdk, SDKManager.GetInstance());
        Do("key Escape");
        Assert.True(Host.quit);
        Assert.Contains("activity UQuitGame(activity)", Log);
    }

    public class Solo : SingletonMonoBehavior<Solo> { }

    public class Plain : ISingleton { }

    [Fact]
    public void SingletonBases()
    {
        Assert.Same(SingletonHW<Plain>.Instance, SingletonHW<Plain>.Instance);
        Solo first = Solo.Instance;
        Assert.Equal("Solo", first.gameObject.name);
        // A second Solo is destroyed within a frame, the first stays the instance, and a message
        // names the class.
        new GameObject("copy").AddComponent<Solo>();
        Do("wait 0.02");
        Assert.Null(Find("copy"));
        Assert.Same(first, Solo.Instance);
        Assert.Contains("has instance destory Solo", Log);
    }
}
