/*
 * Register builds the prefabs and panels inside Engine.Asset, so they stay out of the scene and
 * are not awoken until cloned. It stores the two scene builders without running them;
 * Engine.LoadScene runs a builder later and awakes its objects only after every field is set.
 * Register must follow Engine.Reset, which clears both registries. Each button names a target
 * object and a message, which Player.Press sends directly. Several panels are placed far from the
 * screen centre, where Player treats them as hidden.
 */
using ChartboostSDK;
using UnityEngine;

/// <summary>
/// The two scenes, the prefabs and the resources, built in code as the scene files would hold
/// them: every field that the scripts use is set before Awake. Art is left blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Prefabs for the scene builders, which read them when a scene loads, after Register has set
    /// them.
    /// </summary>
    static GameObject piece, universePiece, slot, chartboost;

    /// <summary>Registers the scenes "start" and "block" and the resources.</summary>
    public static void Register()
    {
        piece = Engine.Asset(() => Piece("blockGroup", false));
        universePiece = Engine.Asset(() => Piece("blockGroupUniverse", true));
        slot = Engine.Asset(() => Sprite("slot", null, 0, 0, "slot").gameObject);
        chartboost = Engine.Asset(() => Make("Chartboost", null, 0, 0).AddComponent<Chartboost>().gameObject);
        Engine.resources["howToPlay"] = Engine.Asset(HowToPlayPanel);
        Engine.resources["StatusPanel"] = Engine.Asset(StatusPanelPrefab);
        Engine.resources["ContinuePanel"] = Engine.Asset(ContinuePanelPrefab);
        Engine.resources["SingleBlock"] = Engine.Asset(() => BlockObject("block", null, 0, 0, false).gameObject);
        Engine.scenes["start"] = StartScene;
        Engine.scenes["block"] = BlockScene;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so x and y are relative to the parent, or are
        // world coordinates at the root.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text = "")
    {
        tk2dTextMesh mesh = Make(name, parent, x, y).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        mesh.Commit();
        return mesh;
    }

    static tk2dSprite Sprite(string name, Transform parent, float x, float y, string sprite)
    {
        tk2dSprite spr = Make(name, parent, x, y).AddComponent<tk2dSprite>();
        spr.SetSprite(sprite);
        return spr;
    }

    static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string message)
    {
        tk2dButton btn = Make(name, parent, x, y).AddComponent<tk2dButton>();
        btn.targetObject = target;
        btn.messageName = message;
        return btn.gameObject;
    }

    static Block BlockObject(string name, Transform parent, float x, float y, bool universe)
    {
        // Every block starts with the red sprite; setting its type later swaps the sprite.
        GameObject go = Sprite(name, parent, x, y, "blockred").gameObject;
        return universe ? go.AddComponent<UniverseBlock>() : go.AddComponent<Block>();
    }

    /// <summary>A BlockGroup with three blocks, bottom first, 26 apart; or one universe block.</summary>
    static GameObject Piece(string name, bool universe)
    {
        GameObject go = Make(name, null, 0, 0);
        BlockGroup group = go.AddComponent<BlockGroup>();
        group.isUniverseBlock = universe;
        group.blocks = new Block[universe ? 1 : 3];
        for (int i = 0; i < group.blocks.Length; i++)
            group.blocks[i] = BlockObject("block", go.transform, 0, Slot.HEIGHT * i, universe);
        group.bb = group.blocks[0];
        return go;
    }

    static GameObject HowToPlayPanel()
    {
        GameObject go = Make("howToPlay", null, 0, 0);
        Text("howToPlayTxt", go.transform, 0, 100, "Move the column, switch its colours, line up three");
        // The close button sends closeThis to the panel root itself, and HowToPlay keeps the
        // button in btn.
        go.AddComponent<HowToPlay>().btn = Button("btnClose", go.transform, 0, -200, go, "closeThis").GetComponent<tk2dButton>();
        return go;
    }

    static GameObject StatusPanelPrefab()
    {
        GameObject go = Make("StatusPanel", null, 0, 0);
        StatusPanel panel = go.AddComponent<StatusPanel>();
        panel.ttcount = Text("ttcount", go.transform, 0, 150);
        panel.tttime = Text("tttime", go.transform, 0, 100);
        panel.maxCombo = Text("maxCombo", go.transform, 0, 50);
        panel.highScore = Text("highScore", go.transform, 0, 0);
        panel.highLv = Text("highLv", go.transform, 0, -50);
        panel.onceNum = Text("onceNum", go.transform, 0, -100);
        Button("btnClose", go.transform, 0, -200, go, "closeThis");
        return go;
    }

    static GameObject ContinuePanelPrefab()
    {
        GameObject go = Make("ContinuePanel", null, 0, 0);
        go.AddComponent<ContinuePanel>();
        Text("continueTxt", go.transform, 0, 50, "Continue the last game?");
        Button("btnOK", go.transform, -80, -50, go, "onOK");
        Button("btnCancel", go.transform, 80, -50, go, "onCancel");
        return go;
    }

    static void StartScene()
    {
        GameObject go = Make("SceneStartMain", null, 0, 0);
        SceneStartMain main = go.AddComponent<SceneStartMain>();
        main.maxScoreTxt = Text("maxScoreTxt", go.transform, 0, 300);
        main.maxLvTxt = Text("maxLvTxt", go.transform, 0, 250);
        main.muteIcon = Sprite("muteIcon", go.transform, 250, 500, "muteOff");
        main.chartboostPrb = chartboost;
        // showTxt is built at the root, outside the SceneStartMain tree, and no field points at
        // it.
        Text("showTxt", null, 0, 200);
        string[] messages = { "gotoGameScene", "showHelpPanel", "showStatusPanel", "showLeaderboard", "showAchievement", "onToggleBgm" };
        // Six buttons step down 60 apart, at y = 100, 40, -20, -80, -140 and -200, each sending
        // its message to the SceneStartMain object.
        for (int i = 0; i < messages.Length; i++) Button("btn_" + messages[i], go.transform, 0, 100 - 60 * i, go, messages[i]);
    }

    static void BlockScene()
    {
        // The Slots position is the grid origin that Player.Board measures block offsets from.
        GameObject slotsObj = Make("Slots", null, -250, -300);
        Slots slots = slotsObj.AddComponent<Slots>();
        slots.slotPrb = slot;
        slots.blockGPrb = piece;
        slots.blockGUniversePrb = universePiece;
        slots.poolPos = Make("poolPos", null, 150, 250).transform;
        slots.column = 9;
        // A 9 by 13 grid, so Player.Board draws rows 0 to 12 between walls.
        slots.row = 13;

        GameObject hudObj = Make("HUD", null, 0, 0);
        Transform h = hudObj.transform;
        HUD hud = hudObj.AddComponent<HUD>();
        hud.scoreNum = Text("scoreNum", h, 150, 450);
        hud.newScore = Text("newScore", h, 250, 450, "NEW").gameObject;
        hud.comboTxt = Text("comboTxt", h, 0, 103.2563f);
        hud.lvNum = Text("lvNum", h, 150, 400);
        hud.newLv = Text("newLv", h, 250, 400, "NEW").gameObject;
        hud.curClearNum = Text("curClearNum", h, 150, 350);
        GameObject barObj = Make("ProgressBar", h, 280, 0);
        hud.bar = barObj.AddComponent<ProgressBar>();
        hud.bar.bar = Make("bar", barObj.transform, 0, 0);
        hud.particle = Make("starParticle", h, 280, -10).AddComponent<ParticleSystem>();

        // Under the HUD at the origin, this panel sits 706 up, so Player counts it off screen
        // whenever half the screen height is below 706; the game-over panel at 601.27 works the
        // same way.
        GameObject clearObj = Make("LevelClearPanel", h, 0, 706, -10);
        LevelClearPanel clear = hud.lvClearPanel = clearObj.AddComponent<LevelClearPanel>();
        Text("levelClearTxt", clearObj.transform, 0, 150, "LEVEL CLEAR");
        clear.scoreTxt = Text("lvScoreTxt", clearObj.transform, 0, 80);
        clear.comboTxt = Text("lvComboTxt", clearObj.transform, 0, 30);
        // Button returns the game object, so btn and rateBtn hold objects, not tk2dButton
        // components.
        clear.btn = Button("btnNext", clearObj.transform, 0, -100, clearObj, "startNextLevel");
        clear.rateBtn = Button("btnRate", clearObj.transform, 0, -160, clearObj, "rateGame");
        clear.particles = new ParticleSystem[3];
        for (int i = 0; i < 3; i++) clear.particles[i] = Make("lvParticle" + (i + 1), clearObj.transform, 100 * i - 100, 200).AddComponent<ParticleSystem>();

        hud.gameOverObj = Make("GameOverPanel", h, 0, 601.2708f, -10);
        hud.gameOverObj.AddComponent<GameOverPanel>();
        Text("gameOverTxt", hud.gameOverObj.transform, 0, 50, "GAME OVER");
        Button("btnRestart", hud.gameOverObj.transform, 0, -100, hud.gameOverObj, "GameOverHandler");

        // Parked at (1000, 1000), the pause panel and its buttons fail Player's on-screen test
        // unless the screen is at least 2000 both wide and high.
        hud.pauseObj = Make("PausePanel", h, 1000, 1000, -10);
        Text("pauseTxt", hud.pauseObj.transform, 0, 50, "PAUSED");
        Button("btnContinue", hud.pauseObj.transform, 0, -50, hudObj, "continueGame");
        // The two btnRestart buttons differ: this one sends onRestart to Slots, while the
        // game-over one sends GameOverHandler to its panel.
        Button("btnRestart", hud.pauseObj.transform, 0, -110, slotsObj, "onRestart");

        string[] controls = { "JoystickLeft", "JoystickRight", "btnJ", "btnK" };
        for (int i = 0; i < controls.Length; i++)
            Make(controls[i], null, -240 + 130 * i, -480).AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
    }
}
