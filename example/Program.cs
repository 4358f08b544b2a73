// The start: does the engine's part for the sorting line. Builds the scene from the scripts,
// plays frames, each after the physics done by hand: the belt touches the boxes, they move and enter triggers.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Takes an optional URL for the counts and a run length in seconds (default 25), then runs frames
// of 1/16 s. Hand physics comes before PlayerLoop.Frame, so each Update runs after that frame's
// belt contacts and trigger entries. Pusher positions print once a second, and the counter's text
// prints at the end.
var url = args.Length > 0 ? args[0] : "";
var seconds = args.Length > 1 ? float.Parse(args[1]) : 25;

GameObject Place(float x)
{
    var gameObject = new GameObject();
    gameObject.transform.position = new Vector3(x, 0, 0);
    return gameObject;
}

var prefabs = new[] { "largeBox", "longBox", "smallBox", "wideBox" }.Select(tag =>
{
    var box = new GameObject { tag = tag };
    box.AddComponent<Rigidbody>();
    box.AddComponent<Collider>();
    // The templates are taken out of the scene so the frame loop never moves them; copies made by
    // Instantiate add themselves back.
    PlayerLoop.scene.Remove(box);
    return box;
}).ToArray();

var spawner = Place(0);
var button = spawner.AddComponent<Button>();
spawner.AddComponent<BoxSpawner>().boxPrefabs = prefabs;
var belt = Place(0);
belt.AddComponent<converBelt>();
var triggers = prefabs.Select((prefab, i) =>
{
    var pusher = Place(4 * i + 4);
    // Turns on the Move's non-public field named after the tag, the same field the tests set to
    // pick a pusher's box kind.
    typeof(Move).GetField(prefab.tag, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pusher.AddComponent<Move>(), true);
    return pusher;
}).ToList();
var counter = Place(20);
counter.AddComponent<Count>();
counter.AddComponent<TextMeshProUGUI>();
counter.AddComponent<Score>();
var input = counter.AddComponent<InputField>();
input.text = url;
counter.AddComponent<UnityHttpRequest>().urlInputField = input;
triggers.Add(counter);

const float frameLength = 0.0625f;
for (var frame = 1; frame <= seconds / frameLength; frame++)
{
    button.onClick.Invoke();
    foreach (var box in PlayerLoop.scene.Select(g => g.GetComponent<Rigidbody>()).Where(body => body != null).ToList())
    {
        belt.SendMessage("OnCollisionStay", new Collision { gameObject = box.gameObject });
        var from = box.transform.position.x;
        box.transform.position += box.velocity * frameLength;
        // A trigger fires once per crossing, when a box goes from before its x to on or past it,
        // as from 3.875 to 4.0 at the pusher at 4.
        foreach (var trigger in triggers)
            if (from < trigger.transform.position.x && trigger.transform.position.x <= box.transform.position.x)
                trigger.SendMessage("OnTriggerEnter", box.GetComponent<Collider>());
    }
    PlayerLoop.Frame(frameLength);
    if (frame % 16 == 0)
        Console.WriteLine($"{Time.time} s: pushers at x = " + string.Join(", ", triggers.SkipLast(1).Select(p => p.transform.position.x)));
}
Console.WriteLine(counter.GetComponent<TextMeshProUGUI>().text);
