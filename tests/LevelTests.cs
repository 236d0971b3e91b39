/*
 * Checks the level one interaction at a time. xUnit builds a new instance of the class for each
 * fact, so each fact gets a fresh Level, which resets the engine's objects, clock, input axes and
 * loaded scene. Each fact also gets its own console capture for asserting on logged text. The
 * constructor runs one frame so every initially active behaviour has had its Start. Helpers read
 * visibility, play counts and animator floats by object name. TradeWine chains the wine pickup and
 * the soldier trade that later facts build on.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The level as the example wires it, played through the host's messages and frames.
public class LevelTests
{
    readonly Level level = new Level();
    /// <summary>
    /// Console.SetOut in the constructor sends Debug.Log output here, for the facts that assert on
    /// logged text.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public LevelTests()
    {
        Console.SetOut(log);
        // The field initializers have already built the Level; this frame starts every active
        // behaviour before a fact acts.
        Engine.Frame(0.02f);
    }

    bool Shown(string name) => level[name].activeSelf;

    int Plays(string sound) => level.Get<AudioSource>(sound).plays;

    /// <summary>
    /// GetFloat gives 0 for a parameter never set, so an expected 0 also covers the never-set case.
    /// </summary>
    float Animator(string name, string parameter) => level.Get<Animator>(name).GetFloat(parameter);

    /// <summary>
    /// Leaves the player inside the soldier's zone; HandOverTheCrutchAfterLeavingTheSoldier exits
    /// it first.
    /// </summary>
    void TradeWine()
    {
        level.Enter("Wine");
        level.Press("Interact");
        level.Exit("Wine");
        level.Enter("Soldier");
        level.Press("Interact");
    }

    [Fact]
    public void Walk()
    {
        var rb = level.Get<Rigidbody2D>("Player");
        // The vertical speed is set to −3 beforehand: the expected (−8, −3) means the walk sets
        // only x, at 8 per unit of axis.
        rb.velocity = new Vector2(0f, -3f);
        Input.axes["Horizontal"] = -1f;
        Engine.Frame(0.02f);
        Assert.Equal(1f, Animator("Player", "Speed"));
        Assert.Equal(new Vector2(-8f, -3f), rb.velocity);
        Assert.Equal(180f, level["Player"].transform.eulerAngles.y);
        Input.axes["Horizontal"] = 1f;
        Engine.Frame(0.02f);
        Assert.Equal(0f, level["Player"].transform.eulerAngles.y);
    }

    [Fact]
    public void ClimbLadder()
    {
        // A press outside any teleporter: since LadderSound counts 1 after the in-zone press, this
        // press must play nothing.
        level.Press("Teleport");
        level.Enter("LadderBottom");
        level.Press("Teleport");
        Assert.Equal(level["LadderTop"].transform.position, level["Player"].transform.position);
        Assert.Equal(1, Plays("LadderSound"));
        Assert.Contains("Oups", log.ToString());
        level.Exit("LadderBottom");
        level.Press("Teleport");
        Assert.Equal(1, Plays("LadderSound"));
    }

    [Fact]
    public void TeleportOnlyOnStartedAndLeavingAnotherTeleporterKeepsTheStoredOne()
    {
        level.Enter("LadderBottom");
        // Only the Performed phase, which must not teleport.
        level.Send("Teleport", InputActionPhase.Performed);
        Assert.Equal(0, Plays("LadderSound"));
        // Entering LadderTop while still in LadderBottom, then leaving LadderBottom, must keep
        // LadderTop stored. The press then lands on LadderTop's destination, the origin where
        // LadderBottom sits.
        level.Enter("LadderTop");
        level.Exit("LadderBottom");
        level.Press("Teleport");
        Assert.Equal(level["LadderBottom"].transform.position, level["Player"].transform.position);
        Assert.Equal(1, Plays("LadderSound"));
    }

    [Fact]
    public void SpeechBubble()
    {
        Assert.False(Shown("Bubble"));
        level.Enter("NPC");
        Assert.True(Shown("Bubble"));
        level.Exit("NPC");
        Assert.False(Shown("Bubble"));
        level["NPC"].SendMessage("ActivateObject");
        Assert.True(Shown("Bubble"));
        // A second ActivateObject hides the bubble again, so the event toggles it.
        level["NPC"].SendMessage("ActivateObject");
        Assert.False(Shown("Bubble"));
    }

    [Fact]
    public void PickUpTheWine()
    {
        level.Enter("Wine");
        Assert.True(Shown("WineOverlay"));
        level.Press("Interact");
        Assert.True(Shown("WineLogo"));
        Assert.True(level.Get<SC_WINE>("Wine").hasWine);
        Assert.Equal(1, Plays("WineBottle"));
        Assert.Contains("Has Wine", log.ToString());
    }

    [Fact]
    public void TradeTheWine()
    {
        TradeWine();
        Assert.True(Shown("SoldierWithout"));
        Assert.False(Shown("SoldierWith"));
        Assert.False(Shown("WineLogo"));
        Assert.True(Shown("BequilleLogo"));
        Assert.True(level.Get<SC_ItemCheck_Wine>("Soldier").hasBequille);
        Assert.Equal(1, Plays("SoldierBottle"));
    }

    [Fact]
    public void ZonesIgnoreThePlayerWithoutTheirItem()
    {
        level.Enter("Soldier");
        level.Enter("CrutchZone");
        Assert.False(Shown("SoldierOverlay"));
        Assert.False(Shown("CrutchOverlay"));
        level.Press("Interact");
        Assert.Equal(0, Plays("SoldierBottle"));
        Assert.Equal(0, Plays("WoodBequille"));
        Assert.False(Shown("Link"));
    }

    [Fact]
    public void HandOverTheCrutchAfterLeavingTheSoldier()
    {
        TradeWine();
        level.Exit("Soldier");
        level.Enter("CrutchZone");
        level.Press("Interact");
        Assert.True(Shown("Link"));
        Assert.Equal(1f, Animator("CrutchZone", "Ready"));
        Assert.Equal(1, Plays("WoodBequille"));
        Assert.True(level.Get<SC_Item_Check_Bequille>("CrutchZone").completed);
        Assert.False(Shown("BequilleLogo"));
        // Still 1: Interact in the crutch zone after leaving the soldier must not trade with the
        // soldier again.
        Assert.Equal(1, Plays("SoldierBottle"));
        level["CrutchZone"].SendMessage("UnfoldSound");
        Assert.Equal(1, Plays("CrutchUnfold"));
        level.Exit("CrutchZone");
        level.Press("Interact");
        Assert.Equal(1, Plays("WoodBequille"));
    }

    [Fact]
    public void TheLink()
    {
        // Link starts inactive, and inactive objects ignore SendMessage, so it is shown by hand to
        // test it alone.
        level["Link"].SetActive(true);
        level.Enter("Link");
        level.Press("Interact");
        Assert.Equal(1f, Animator("Link", "Ready"));
        level["Link"].SendMessage("UnfoldSound");
        Assert.Equal(1, Plays("LinkUnfold"));
    }

    [Fact]
    public void GiveTheBookToPapy()
    {
        level.Enter("Papy");
        level.Press("Interact");
        Assert.True(Shown("PapyAwake"));
        Assert.False(Shown("Player"));
        Assert.False(Shown("Camera1"));
        Assert.True(Shown("Camera2"));
        // The clock moves only inside Frame, and due coroutines resume at its end, so 0.15 s and
        // then 0.05 s bracket when Boom is set.
        Engine.Frame(0.15f);
        Assert.Equal(0f, Animator("Fauteuil", "Boom"));
        Engine.Frame(0.05f);
        Assert.Equal(1f, Animator("Fauteuil", "Boom"));
        Assert.False(Shown("Fond"));
        Engine.Frame(0.3f);
        Assert.True(Shown("Fond"));
    }

    [Fact]
    public void FinalScene()
    {
        // Shown first, since an inactive PapyAwake would ignore the message.
        level["PapyAwake"].SetActive(true);
        level["PapyAwake"].SendMessage("DestroySelf");
        Assert.True(Shown("DuoWalking"));
        Assert.True(level["PapyAwake"].destroyed);
    }

    [Fact]
    public void FinalWalk()
    {
        level["DuoWalking"].SetActive(true);
        Engine.Frame(0.02f);
        var rb = level.Get<Rigidbody2D>("DuoWalking");
        Assert.Equal(new Vector2(9f, 0f), rb.velocity);
        // The clock is at 0.04 here; 14.9 s takes it to 14.94 and the next 0.1 s to 15.04, and the
        // freeze must come between.
        Engine.Frame(14.9f);
        Assert.Equal(RigidbodyConstraints2D.None, rb.constraints);
        Engine.Frame(0.1f);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, rb.constraints);
    }

    [Fact]
    public void ChangeScene()
    {
        level["SceneSwitch"].SendMessage("Switch");
        Assert.Equal(new[] { "end" }, level.Get<Animator>("Transition").triggers);
        // The clock was 0.02 at Switch, so it reads 1.42 here and 1.62 after the next frame: the
        // load must fall between.
        Engine.Frame(1.4f);
        Assert.Null(SceneManager.loaded);
        Engine.Frame(0.2f);
        Assert.Equal("End", SceneManager.loaded);
    }

    [Fact]
    public void SoundEvents()
    {
        level["Player"].SendMessage("Walk_Mud_Sound1");
        level["Player"].SendMessage("Walk_Mud_Sound2");
        level["Player"].SendMessage("Walk_Mud_Sound2");
        Assert.Equal(1, Plays("Footsteps1"));
        Assert.Equal(2, Plays("Footsteps2"));
        level["Link"].SetActive(true);
        level["Link"].SendMessage("UnfoldSound");
        Assert.Equal(1, Plays("LinkUnfoldSingle"));
    }

    [Fact]
    public void OnlyThePlayerSetsOffTheZones()
    {
        // Made outside Level, so it is not in level.objects and gets no input; its object keeps
        // the default Untagged tag.
        var dog = new GameObject("Dog").AddComponent<Collider2D>();
        // The wine and crutch are made ready and Link is shown, so the zones lack only a player
        // collider.
        level.Get<SC_WINE>("Wine").hasWine = true;
        level.Get<SC_ItemCheck_Wine>("Soldier").hasBequille = true;
        level["Link"].SetActive(true);
        foreach (var zone in new[] { "NPC", "Wine", "Soldier", "CrutchZone", "Link", "Papy" })
        {
            level[zone].SendMessage("OnTriggerEnter2D", dog);
        }
        level.Press("Interact");
        Assert.False(Shown("Bubble"));
        Assert.Equal(0, Plays("WineBottle") + Plays("SoldierBottle") + Plays("WoodBequille"));
        Assert.Equal(0f, Animator("Link", "Ready"));
        // The player is still shown, so Papy ignored the dog too.
        Assert.True(Shown("Player"));
    }
}
