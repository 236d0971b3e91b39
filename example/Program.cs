/*
 * Plays the whole level once as a run of named steps on a single Level, printing after each step
 * only what changed. Step takes a State snapshot before and after its action. State reads the
 * loaded scene, every registered object's visibility and each component's text. All steps share
 * one engine clock and one set of objects, so their order carries the story: the wine is picked up
 * before the soldier trade, and the crutch is handed over after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: plays the level through the scripts, the engine's part done on the stand-in in
// stubs/. After each step it prints what changed, read from the objects.
var level = new Level();

Step("first frame", () => Engine.Frame(0.02f));
Step("walk right", () => Walk(1f));
Step("walk left", () => Walk(-1f));
Step("stand still", () => Walk(0f));
Step("footstep events", () =>
{
    level["Player"].SendMessage("Walk_Mud_Sound1");
    level["Player"].SendMessage("Walk_Mud_Sound2");
});
Step("walk up to the NPC", () => level.Enter("NPC"));
Step("speech bubble event", () => level["NPC"].SendMessage("ActivateObject"));
Step("leave the NPC", () => level.Exit("NPC"));
Step("press Teleport at the foot of the ladder", () =>
{
    level.Enter("LadderBottom");
    level.Press("Teleport");
    level.Exit("LadderBottom");
});
Step("walk up to the soldier", () => level.Enter("Soldier"));
Step("press Interact without the wine", () => level.Press("Interact"));
Step("leave the soldier", () => level.Exit("Soldier"));
Step("walk up to the wine", () => level.Enter("Wine"));
Step("press Interact", () => level.Press("Interact"));
Step("leave the wine", () => level.Exit("Wine"));
Step("walk up to the soldier", () => level.Enter("Soldier"));
Step("press Interact: trade the wine", () => level.Press("Interact"));
Step("leave the soldier", () => level.Exit("Soldier"));
Step("walk up to the crutch zone", () => level.Enter("CrutchZone"));
Step("press Interact: hand over the crutch", () => level.Press("Interact"));
Step("unfold sound events", () =>
{
    level["CrutchZone"].SendMessage("UnfoldSound");
    level["Link"].SendMessage("UnfoldSound");
});
Step("leave the crutch zone", () => level.Exit("CrutchZone"));
Step("walk onto the link and press Interact", () =>
{
    level.Enter("Link");
    level.Press("Interact");
    level.Exit("Link");
});
Step("walk up to papy", () => level.Enter("Papy"));
Step("press Interact: give the book", () => level.Press("Interact"));
// 0.2 s and then 0.3 s: the times at which the tests expect the chair's Boom and then Fond shown.
Step("wait 0.2 s", () => Engine.Frame(0.2f));
Step("wait 0.3 s", () => Engine.Frame(0.3f));
Step("final scene event", () => level["PapyAwake"].SendMessage("DestroySelf"));
Step("next frame", () => Engine.Frame(0.02f));
// One 15 s frame: Update runs once, then every coroutine due within those 15 s takes one step.
Step("walk for 15 s", () => Engine.Frame(15f));
Step("scene switch event", () => level["SceneSwitch"].SendMessage("Switch"));
Step("wait 1.5 s", () => Engine.Frame(1.5f));

void Walk(float axis)
{
    // The axis keeps this value for later frames until it is set again.
    Input.axes["Horizontal"] = axis;
    Engine.Frame(0.02f);
}

void Step(string what, Action action)
{
    var before = State();
    action();
    // A key missing before gives null, so new entries count as changes; keys found only in the
    // earlier snapshot are never printed.
    var changes = State().Where(s => before.GetValueOrDefault(s.Key) != s.Value).Select(s => $"{s.Key} {s.Value}");
    Console.WriteLine($"-- {what}: {string.Join("; ", changes.DefaultIfEmpty("nothing changed"))}");
}

Dictionary<string, string> State()
{
    var state = new Dictionary<string, string> { ["scene loaded"] = SceneManager.loaded };
    foreach (var obj in level.objects.Values)
    {
        state[obj.name] = obj.destroyed ? "destroyed" : obj.activeSelf ? "shown" : "hidden";
        foreach (var component in obj.GetComponents())
        {
            // Keyed by type name, so two components of one type on an object would share one
            // entry.
            state[$"{obj.name} {component.GetType().Name}"] = component.ToString();
        }
    }
    return state;
}
