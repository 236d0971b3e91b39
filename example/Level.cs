/*
 * Builds the level's named objects with their scripts attached and their fields wired as the scene
 * would, then plays them by sending the messages that physics and input would send. Every object
 * goes through Make, which registers it by name in objects. The indexer, Get, Send and the host's
 * state readout all read that map. The constructor resets the engine before making anything, so
 * each new Level starts from an empty object list, clock and input. Trigger messages go both to a
 * zone and to the player, Send reaches every registered object, and Press puts one frame between
 * the started and canceled phases.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

// The part of the engine that the scene plays: the level's objects, wired as the scene would wire
// them, and the host's messages to the scripts (triggers and input).
public class Level
{
    /// <summary>
    /// Keyed by object name; Make assigns through the indexer, so a repeated name would replace the
    /// earlier entry.
    /// </summary>
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    readonly GameObject player;

    public Level()
    {
        // Must run first: each GameObject constructor adds itself to Engine.objects, so a reset
        // afterwards would drop the level's own objects.
        Engine.Reset();
        player = Zone("Player", "Player");
        player.AddComponent<Animator>();
        var controller = player.AddComponent<SC_Character_Controller>();
        controller.rb = player.AddComponent<Rigidbody2D>();
        controller.ladderTransition = Sound("LadderSound");
        controller.groundCheck = Make("GroundCheck").transform;
        var steps = player.AddComponent<SC_SoundEffect>();
        steps.footsteps1 = Sound("Footsteps1");
        steps.footsteps2 = Sound("Footsteps2");

        var bottom = Zone("LadderBottom", "Teleporter");
        var top = Zone("LadderTop", "Teleporter");
        // LadderTop sits at (0, 6, 0) and LadderBottom stays at the origin, so a teleport shows up
        // as a change of position.
        top.transform.position = new Vector3(0f, 6f, 0f);
        // SetField writes the field by reflection, public or not; each ladder end points at the
        // other.
        bottom.AddComponent<SC_Teleportation>().SetField("destination", top.transform);
        top.AddComponent<SC_Teleportation>().SetField("destination", bottom.transform);

        Zone("NPC").AddComponent<SC_Bubbles>().bubble = Make("Bubble");

        var wine = Zone("Wine").AddComponent<SC_WINE>();
        wine.overlay = Make("WineOverlay", false);
        wine.bottle = Sound("WineBottle");
        wine.wineLogo = Make("WineLogo", false);

        var soldier = Zone("Soldier").AddComponent<SC_ItemCheck_Wine>();
        soldier.SetField("sc_Wine", wine);
        soldier.bottle = Sound("SoldierBottle");
        soldier.soldierWith = Make("SoldierWith");
        soldier.soldierWithout = Make("SoldierWithout", false);
        soldier.overlay = Make("SoldierOverlay", false);
        // The soldier and the wine scripts share one WineLogo object, and the soldier and the
        // crutch share BequilleLogo below, so either script can show or hide it.
        soldier.wineLogo = wine.wineLogo;
        soldier.bequilleLogo = Make("BequilleLogo", false);
        soldier.bubbleSpeak = Make("SoldierBubble");

        var crutchZone = Zone("CrutchZone");
        var crutch = crutchZone.AddComponent<SC_Item_Check_Bequille>();
        crutch.SetField("checkWine", soldier);
        crutch.woodBequi = Sound("WoodBequille");
        crutch.animator = crutchZone.AddComponent<Animator>();
        crutch.unfold = Sound("CrutchUnfold");
        // Link starts inactive, so SendMessage and Engine.Frame skip its scripts until something
        // activates it.
        crutch.Link = Zone("Link", active: false);
        crutch.overlay = Make("CrutchOverlay", false);
        crutch.bequilleLogo = soldier.bequilleLogo;
        crutch.bubbleSpeak = Make("CrutchBubble");

        var link = crutch.Link.AddComponent<SC_LINK_CONDITION>();
        link.animator = crutch.Link.AddComponent<Animator>();
        link.unfold = Sound("LinkUnfold");
        // A second script on Link with its own AudioSource, so one UnfoldSound message reaches
        // both scripts.
        crutch.Link.AddComponent<SC_Play_Single>().unfold = Sound("LinkUnfoldSingle");

        var book = Zone("Papy").AddComponent<SC_ItemCheck_Book>();
        book.papyAwake = Make("PapyAwake", false);
        book.papyAnimator = book.papyAwake.AddComponent<Animator>();
        book.fauteuilAnimator = Make("Fauteuil").AddComponent<Animator>();
        book.camera1 = Make("Camera1");
        book.camera2 = Make("Camera2", false);
        book.player = player;
        book.papySleep = Make("PapySleep");
        book.overlay = Make("PapyOverlay", false);
        book.fond = Make("Fond", false);
        book.bookLogo = Make("BookLogo");
        book.bubbleSpeak = Make("PapyBubble");

        // Sits on the inactive PapyAwake object, so its Start and its messages wait until
        // PapyAwake is shown.
        var final = book.papyAwake.AddComponent<SC_FinalScene>();
        final.papy = book.papyAwake;
        final.DuoWalking = Make("DuoWalking", false);
        final.DuoWalking.AddComponent<SC_MOVEMENTFINAL>().rb = final.DuoWalking.AddComponent<Rigidbody2D>();

        var sceneSwitch = Make("SceneSwitch").AddComponent<SC_Scene_Switch>();
        sceneSwitch.transitionAnim = Make("Transition").AddComponent<Animator>();
        // ChangeScene expects this name in SceneManager.loaded after the transition.
        sceneSwitch.sceneName = "End";
    }

    public GameObject this[string name] => objects[name];

    public T Get<T>(string name) => objects[name].GetComponent<T>();

    GameObject Make(string name, bool active = true)
    {
        var obj = new GameObject(name);
        obj.SetActive(active);
        return objects[name] = obj;
    }

    /// <summary>
    /// Each zone gets a Collider2D, which Trigger hands to the player.
    /// </summary>
    GameObject Zone(string name, string tag = "Untagged", bool active = true)
    {
        var zone = Make(name, active);
        zone.tag = tag;
        zone.AddComponent<Collider2D>();
        return zone;
    }

    /// <summary>
    /// Each sound is its own object, so plays are counted per name.
    /// </summary>
    AudioSource Sound(string name) => Make(name).AddComponent<AudioSource>();

    // Physics' part: the zone and the player each get the other's collider.
    void Trigger(string message, string zone)
    {
        // The zone gets the message first, then the player; either message is dropped if its
        // receiver is inactive or destroyed.
        objects[zone].SendMessage(message, player.GetComponent<Collider2D>());
        player.SendMessage(message, objects[zone].GetComponent<Collider2D>());
    }

    public void Enter(string zone) => Trigger("OnTriggerEnter2D", zone);

    public void Exit(string zone) => Trigger("OnTriggerExit2D", zone);

    // A PlayerInput event: the action's method on every script that has one.
    public void Send(string action, InputActionPhase phase)
    {
        // Inactive objects are in the map but ignore the message; objects made outside Make never
        // get input.
        foreach (var obj in objects.Values)
        {
            obj.SendMessage(action, new InputAction.CallbackContext(phase));
        }
    }

    // A key held for one frame: started on press, canceled on release.
    public void Press(string action)
    {
        Send(action, InputActionPhase.Started);
        // The frame in between runs any pending Start, then Update and FixedUpdate, advances the
        // clock 0.02 s and resumes due coroutines. Only Started and Canceled are sent, never
        // Performed.
        Engine.Frame(0.02f);
        Send(action, InputActionPhase.Canceled);
    }
}
