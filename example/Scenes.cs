/*
 * Builds the two scenes in code for Host: Register maps each name to a builder, and Host runs that
 * builder when the scene loads. While a builder runs, Host.building stops AddComponent from
 * calling Awake, so every inspector field set after AddComponent is in place when Awake and Start
 * run on the finished scene. Objects passed to Prefab, with all their children, stay out of play
 * until instantiated. The scripts find these objects by name, tag and child path, so they depend
 * on the exact strings used here.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The two scenes the scripts load, "main" (the menu) and "game" (the run): just the objects, names,
/// tags, children and inspector values that the scripts look up, set in plain code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Keys must match the names that Boot and the scripts load.
        Host.scenes["main"] = MainScene;
        Host.scenes["game"] = GameScene;
    }

    static void MainScene()
    {
        GameObject[] skins = Skins();
        new GameObject("music", typeof(AudioSource));
        new GameObject("SDKManager", typeof(SDKManager));
        // The menu player gets no collider scripts or camera pulse; see Player.
        Player(false);
        var mainUI = new GameObject("mainUI");
        Text coinText = Label("coinText", new GameObject("coin"));
        var textPlay = new GameObject("textPlay", typeof(Text));
        var btn_out = new GameObject("btn_out");
        var noMoneyUI = new GameObject("noMoneyUI");

        var shopUI = new GameObject("shopUI");
        var scroll = shopUI.AddComponent<ScrollPfPos>();
        scroll.sliderPf = Child("slider", shopUI, typeof(Slider)).GetComponent<Slider>();
        GameObject pfBox = Child("pfBox", shopUI, typeof(RectTransform));
        // Passing RectTransform to Child made it the object's transform, so this cast holds.
        scroll.pfBox = (RectTransform)pfBox.transform;

        var lyUI = new GameObject("lyUI");
        GameObject coinAddLy = Child("coinAddLy", lyUI);
        Label("TextCoinAdd", coinAddLy);
        // coinTextOver points at its own object, which starts hidden.
        coinAddLy.AddComponent<coinTextOver>().obj = coinAddLy;
        coinAddLy.SetActive(false);

        var gm = new GameObject("GameManage") { tag = "GameManage" };
        Child("freeCoinS", gm, typeof(AudioSource));
        Sounds(gm.AddComponent<soundResources>());
        var manage = gm.AddComponent<gameManage>();
        manage.btn_out = btn_out;
        manage.shopUI = shopUI;
        manage.lyUI = lyUI;
        manage.mainUI = mainUI;
        manage.textPlay = textPlay;
        manage.coinText = coinText;
        manage.noMoneyUI = noMoneyUI;
        var ai = gm.AddComponent<charAI>();
        ai.player = skins;
        ai.danceCD = 2;
        var sh = gm.AddComponent<shop>();
        // Six prices, one per button made below, in the same index order as pieceText and
        // btn_state.
        sh.piece = new[] { 0, -1000, -2000, -3000, -4000, -5000 };
        sh.pieceText = new Text[6];
        sh.btn_state = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject btn = Child("btn" + i, pfBox);
            sh.btn_state[i] = Label("state" + i, btn);
            sh.pieceText[i] = Label("price" + i, btn);
        }
        // Moved after its buttons are attached, so they keep local positions and move with it.
        // Because SetParent keeps world position, moving it first would give each button a local
        // position of (0, 30, 0).
        pfBox.transform.localPosition = new Vector3(0, -30, 0);
        sh.coinText = coinText;
        sh.textPlay = textPlay.GetComponent<Text>();
        var dance = gm.AddComponent<ly>();
        dance.coinAddLy = coinAddLy;
        dance.coinText = coinText;
        dance.timeShowText = Label("time", lyUI);
        dance.btn_ly = Child("btn_ly", lyUI);
        dance.piectText = Label("price", lyUI);
        dance.rewardText = Label("reward", lyUI);
        dance.noMoneyUI = noMoneyUI;
        var free = gm.AddComponent<freeCoin>();
        // With the freeCoin code, this pays 200 coins once 300 seconds have passed since the last
        // saved payout, or at once when none was saved.
        free.freeCoinCD = 300;
        free.freeCoinCount = 200;
        free.coinText = coinText;
    }

    static void GameScene()
    {
        GameObject[] skins = Skins();
        GameObject fxPlayer = Prefab(new GameObject("FX_zhangai_player", typeof(existTime)));
        GameObject fxDestroy = Prefab(new GameObject("FX_zhangaiDestroy", typeof(existTime)));
        GameObject ground = Prefab(new GameObject("ground"));
        foreach (string obstacle in new[] { "zhangaiDown", "zhangaiUp", "pushObj" })
            Child(obstacle, ground, typeof(Collider)).tag = obstacle;
        // Transform.Find searches children directly, so it works on the prefab even though Live
        // ignores it.
        GameObject push = ground.transform.Find("pushObj").gameObject;
        push.AddComponent<Animator>().enabled = false;
        GameObject pushed = Child("obj", push, typeof(Collider));
        pushed.tag = "pushObj2";
        // The pushable block starts with its Animator disabled and its inner "obj" collider off;
        // show prints both.
        pushed.GetComponent<Collider>().enabled = false;
        GameObject enemy = Prefab(new GameObject("zomble", typeof(Animator), typeof(Collider)));
        var z = enemy.AddComponent<zomble>();
        z.animator = enemy.GetComponent<Animator>();
        z.body = Child("zbody", enemy, typeof(Renderer)).GetComponent<Renderer>();
        z.skin = new[] { new Texture { name = "skin0" }, new Texture { name = "skin1" } };
        z.speedDownTime = 2;
        z.FX_zhangaiDestroy = fxDestroy;
        // Clones copy activeSelf, so each enemy copy starts with TS hidden too.
        Child("TS", enemy).SetActive(false);

        new GameObject("music", typeof(AudioSource));
        Player(true);
        new GameObject("Environment") { tag = "Environment" };
        new GameObject("destroyObj", typeof(Collider), typeof(destroyObj));
        var gamesUI = new GameObject("gamesUI");
        var pauseUI = new GameObject("pauseUI");
        var gameOverUI = new GameObject("gameOverUI");

        var gm = new GameObject("GameManage") { tag = "GameManage" };
        // charAI first: control.Start sets the run trigger on the body that charAI.Start makes.
        var ai = gm.AddComponent<charAI>();
        ai.player = skins;
        ai.danceCD = 2;
        var sr = gm.AddComponent<soundResources>();
        Sounds(sr);
        // Set only in this scene; MainScene leaves it unset.
        sr.gameDO = true;
        var c = gm.AddComponent<control>();
        c.pushDist = 2.5f;
        c.speed = 10;
        c.pushLTime = c.pushRTime = 0.5f;
        c.downTime = c.jumpTime = 0.8f;
        c.speedAddCount = 1;
        c.FX_zhangai_player = fxPlayer;
        var ui = gm.AddComponent<gameUI>();
        ui.gameOverUI = gameOverUI;
        ui.gamesUI = gamesUI;
        ui.pauseUI = pauseUI;
        ui.scoreText = Label("scoreOver", gameOverUI);
        ui.coinText = Label("coinOver", gameOverUI);
        ui.scoreText_game = Label("scoreGame", gamesUI);
        ui.coinText_game = Label("coinGame", gamesUI);
        ui.coinAddCount = 10;
        var cr = gm.AddComponent<create>();
        cr.groudObj = new[] { ground };
        cr.enemyObj = new[] { enemy };
        cr.beginCreateDist = 50;
        cr.TSdist = 100;
        // Each on-screen button gets its control move, added by reflection to btncontrol's private
        // keyDown event as an inspector binding would. The field must exist as a non-public
        // instance UnityEvent, or this throws.
        foreach (var (name, move) in new (string, UnityAction)[] { ("btn_left", c.pushL), ("btn_right", c.pushR), ("btn_jump", c.jump), ("btn_down", c.down) })
        {
            var b = new GameObject(name).AddComponent<btncontrol>();
            ((UnityEvent)typeof(btncontrol).GetField("keyDown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(b)).AddListener(move);
        }
    }

    /// <summary>The player, turned to face -z, with body (bodyPos, school) and "Main Camera".</summary>
    static void Player(bool game)
    {
        // Tagged Player and given a Collider in both scenes.
        var player = new GameObject("Player", typeof(Collider)) { tag = "Player" };
        GameObject body = Child("body", player);
        Child("bodyPos", body).tag = "bodyPos";
        Child("school", body);
        GameObject cam = Child("Main Camera", player, typeof(Camera));
        if (game)
        {
            // Only the run scene gets the body's playerCollider and Collider, and the camera's
            // cameraJump with strenge 10.
            body.AddComponent<playerCollider>();
            body.AddComponent<Collider>();
            var pulse = cam.AddComponent<cameraJump>();
            pulse.camera = cam.GetComponent<Camera>();
            pulse.strenge = 10;
        }
        // Turned last because SetParent keeps world rotation: a child attached after a 180 turn
        // would get local turn -180 and stay facing +z. Turning now lets all children inherit the
        // turn.
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
    }

    /// <summary>The six character skins; their jump state plays the jump clip.</summary>
    static GameObject[] Skins() => Enumerable.Range(0, 6).Select(i =>
    {
        GameObject skin = Prefab(new GameObject("char" + i, typeof(Animator)));
        // Each skin is a prefab whose Animator enters this "jump" state on SetTrigger("jump").
        skin.GetComponent<Animator>().AddBehaviour("jump", new sound { str = "jump", gl = 100 });
        return skin;
    }).ToArray();

    static void Sounds(soundResources s)
    {
        // MainScene and GameScene set the same clip names.
        s.btnClick = "click";
        s.musicS = "music";
        s.perfectS = "perfect";
        s.gogoS = "go";
        s.readyS = "ready";
        s.freeCoinS = "freeCoin";
        s.dieS = "die";
    }

    static GameObject Prefab(GameObject g)
    {
        // Only the root is flagged; its children follow because Host checks the root.
        Host.Prefab(g);
        return g;
    }

    static GameObject Child(string name, GameObject parent, params Type[] types)
    {
        // New objects start at the world origin, and SetParent keeps that, so the local position
        // is the origin seen from the parent: zero while parents are still at the origin, as in
        // these builders.
        var g = new GameObject(name, types);
        g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>
    /// Returns the label's Text, ready for a script field.
    /// </summary>
    static Text Label(string name, GameObject parent) => Child(name, parent, typeof(Text)).GetComponent<Text>();
}
