/*
 * xUnit tests drive each part of the line through the stub player loop in 1/8 s frames. The scene
 * and clock are static, so the constructor, which xUnit runs before every test, clears both.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LineTests
{
    public LineTests() { PlayerLoop.scene.Clear(); Time.time = 0; }

    /// <summary>
    /// Steps in eighths, which a float holds exactly, so Play(2.875f) plays exactly 23 frames.
    /// </summary>
    static void Play(float seconds) { for (float t = 0; t < seconds; t += 0.125f) PlayerLoop.Frame(0.125f); }

    static GameObject Box(string tag)
    {
        var box = new GameObject { tag = tag };
        box.AddComponent<Rigidbody>();
        box.AddComponent<Collider>();
        return box;
    }

    static void Enter(GameObject trigger, string tag) => trigger.SendMessage("OnTriggerEnter", Box(tag).GetComponent<Collider>());

    static GameObject Counter(string url)
    {
        var counter = new GameObject();
        counter.AddComponent<Count>();
        counter.AddComponent<TextMeshProUGUI>();
        counter.AddComponent<Score>();
        counter.AddComponent<InputField>().text = url;
        counter.AddComponent<UnityHttpRequest>().urlInputField = counter.GetComponent<InputField>();
        Play(0.125f);
        return counter;
    }

    [Fact]
    public void SpawnButtonDropsOneBoxEveryThreeSeconds()
    {
        var prefab = Box("wideBox");
        // Clearing after making the template leaves it out of the scene, so the scene holds only
        // the spawner and the boxes it drops.
        PlayerLoop.scene.Clear();
        var spawner = new GameObject();
        spawner.transform.position = Vector3.right;
        spawner.AddComponent<BoxSpawner>().boxPrefabs = new[] { prefab };
        var button = spawner.AddComponent<Button>();
        // At 2.875 s a click must drop nothing; one frame later, at 3 s, two clicks must drop
        // exactly one box, at the spawner's position.
        Play(2.875f);
        button.onClick.Invoke();
        Assert.Single(PlayerLoop.scene);
        Play(0.125f);
        button.onClick.Invoke();
        button.onClick.Invoke();
        var box = Assert.Single(PlayerLoop.scene, g => g.CompareTag("wideBox"));
        Assert.Equal(Vector3.right, box.transform.position);
    }

    [Fact]
    public void BeltDrivesOnlyBoxes()
    {
        var belt = new GameObject();
        belt.AddComponent<converBelt>();
        var box = Box("longBox").GetComponent<Rigidbody>();
        var other = Box("Untagged").GetComponent<Rigidbody>();
        belt.SendMessage("OnCollisionStay", new Collision { gameObject = box.gameObject });
        belt.SendMessage("OnCollisionStay", new Collision { gameObject = other.gameObject });
        Assert.Equal((Vector3.right * 2, RigidbodyConstraints.FreezeRotation), (box.velocity, box.constraints));
        Assert.Equal(new Vector3(), other.velocity);
    }

    [Fact]
    public void PusherMovesOutForItsKindOnly()
    {
        var pusher = new GameObject();
        typeof(Move).GetField("smallBox", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pusher.AddComponent<Move>(), true);
        float X(float seconds) { Play(seconds); return pusher.transform.position.x; }
        X(0.125f);
        Enter(pusher, "largeBox");
        // Started at 0.125 s, a largeBox entry must leave the pusher at 0 through 5.625 s.
        Assert.Equal(0, X(5.5f));
        Enter(pusher, "smallBox");
        // The tuple is read left to right: the pusher is still at 0 at 10.625 s, out at 25 at
        // 11.125 s, and back at 0 at 12.625 s.
        Assert.Equal((0, 25, 0), (X(5), X(0.5f), X(1.5f)));
    }

    [Fact]
    public void CounterCountsByKindAndScoreShowsIt()
    {
        var counter = Counter("");
        Enter(counter, "largeBox");
        Enter(counter, "wideBox");
        Enter(counter, "wideBox");
        Play(0.125f);
        Assert.Equal(3, counter.GetComponent<Count>().total);
        Assert.Equal("Large Box: 1\nLong Box: 0\nSmall Box: 0\nWide Box: 2", counter.GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void CounterPostsCountsAsJsonToTheUrl()
    {
        // Binding port 0 gets a free port, which is then released, so the first post meets a
        // closed port and must log Request failed.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        var log = new StringWriter();
        // Debug.Log writes to the console in the stub, so this captures the log.
        Console.SetOut(log);
        var counter = Counter(url);
        Enter(counter, "smallBox");
        Play(0.125f);
        Assert.Contains("Request failed", log.ToString());

        using var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        var received = server.GetContextAsync().ContinueWith(context =>
        {
            var body = new StreamReader(context.Result.Request.InputStream).ReadToEnd();
            context.Result.Response.Close();
            return (context.Result.Request.ContentType, body);
        });
        Enter(counter, "smallBox");
        // No frame is played after this entry, so the post must go out during the Enter call;
        // Result blocks until the handler has read the body.
        var (type, body) = received.Result;
        Assert.Equal("application/json", type);
        // The count includes the first small box, whose post failed, so both values are 2.
        Assert.Contains("\"smallBoxcount\": 2", body);
        Assert.Contains("\"total\": 2", body);
    }
}
