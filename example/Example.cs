/*
 * Runs the game scene as a text simulation. Main loads the scene through Start, then sends each
 * console line to Play and prints its report until the engine quits or input ends. Each load calls
 * Layout, which builds the player, camera, gun, HUD texts, death screen, a detached enemy prefab
 * and the GameManager, and keeps them in static fields. Play turns a line into input, steps the
 * engine at 60 frames a second for the given seconds, and reports on those objects, so a scene
 * must be loaded before Play is called.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example
{
    static GameObject player, gun, deathScreen;
    static TMP_Text hpText, ammoText;

    public static void Main()
    {
        Start();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Play(line));
    }

    public static void Start()
    {
        Engine.layout = Layout;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Copies each property of the anonymous object onto the same-named field of the new component,
    /// private fields included; for example, new { speed = 2 } sets Enemy's speed field. A property
    /// with no matching field makes GetField return null, so SetValue throws.
    /// </summary>
    static T Add<T>(GameObject owner, object fields = null) where T : Component, new()
    {
        T component = owner.AddComponent<T>();
        foreach (PropertyInfo field in fields?.GetType().GetProperties() ?? [])
            typeof(T).GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, field.GetValue(fields));
        return component;
    }

    static void Layout(int buildIndex)
    {
        player = new("Player");
        player.transform.position = Vector3.UnitY;
        Add<CharacterController>(player);
        Add<PlayerMovement>(player);
        // The constructor's first argument is a tag, so "MainCamera" is what lets Camera.main find
        // this camera.
        GameObject cam = new("MainCamera", player.transform);
        cam.transform.localPosition = new(0, 0.4f, 0);
        Add<Camera>(cam);
        gun = new("Untagged", cam.transform);
        hpText = Add<TMP_Text>(new());
        ammoText = Add<TMP_Text>(new(), new { text = "Ammo: 100/100" });
        deathScreen = Add<UIButtons>(new()).gameObject;
        deathScreen.SetActive(false);
        Add<PlayerHp>(player, new { deathScreen, hpText });
        var reloadAnimation = Add<Animation>(gun, new { length = 1f });
        Add<Gun>(gun, new
        {
            reloadAnimation, ammoText, recoilCurve = new AnimationCurve(new(0, 0), new(1, 1)), finishRot = new Vector3(-10, 0, 0),
            audioSource = Add<AudioSource>(gun), fireSoundClip = new AudioClip("fire"), reloadSoundClip = new AudioClip("reload")
        });
        GameObject enemyPrefab = new("Enemy");
        Add<Collider>(enemyPrefab);
        Add<Enemy>(enemyPrefab, new { speed = 2, rotationSpeed = 5 });
        // Once out of Engine.objects, the prefab gets no Start, Update or collision checks, so
        // only its instantiated copies act.
        Engine.objects.Remove(enemyPrefab);
        Add<GameManager>(player, new { enemyPrefab, distanceToPlayer = 10 });
    }

    public static string Play(string line)
    {
        var words = line.Split(' ');
        // Read before stepping: while the death screen is hidden, buttons is null, so Exit and
        // GoToScene do nothing.
        var buttons = deathScreen.activeSelf ? deathScreen.GetComponent<UIButtons>() : null;
        // Axes not named in this line read 0; Step clears pressed keys after every frame.
        Input.axes.Clear();
        // The first word is the duration. "click" adds boxed 0, which GetMouseButtonDown(0) finds.
        // "MouseX=3.6" becomes axis "Mouse X" at 3.6.
        foreach (string[] word in words[1..].Select(w => w.Split('=')))
            if (word[0] is "click" or "R")
                Input.pressed.Add(word[0] == "R" ? KeyCode.R : (object)0);
            else if (word[0] == "Exit")
                buttons?.Exit();
            else if (word[0] == "GoToScene")
                buttons?.GoToScene(int.Parse(word[1]));
            else
                Input.axes[word[0].Replace("Mouse", "Mouse ")] = float.Parse(word[1]);
        // Cleared so the report lists only sounds played during this call.
        var clips = gun.GetComponent<AudioSource>().played;
        clips.Clear();
        // For example, "0.5" gives 30 frames and "0.0167" rounds to 1 frame.
        for (int frame = (int)Math.Round(float.Parse(words[0]) * 60); frame > 0; frame--)
            Engine.Step(1 / 60f);
        Vector3 at = player.transform.position;
        Quaternion body = player.transform.rotation, head = Camera.main.transform.localRotation;
        var enemies = Engine.objects.Where(o => o.tag == "Enemy").Select(o => o.transform.position).OrderBy(e => Vector3.Distance(e, at)).ToList();
        // For a rotation about one axis, atan2 of the component and w gives half the angle in
        // radians, so multiplying by 360/π gives degrees.
        return $"t={Time.timeAsDouble:0.00} pos={at:0.0} yaw={MathF.Atan2(body.Y, body.W) * 360 / MathF.PI:0} pitch={MathF.Atan2(head.X, head.W) * 360 / MathF.PI:0} hp={hpText.text} {ammoText.text} enemies={enemies.Count} nearest={enemies.FirstOrDefault():0.0} alive={player.GetComponent<PlayerMovement>().alive} deathScreen={deathScreen.activeSelf} cursor={Cursor.lockState},{Cursor.visible} clips={string.Join(",", clips)} gun={gun.transform.localRotation}";
    }
}
