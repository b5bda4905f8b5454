// Does the engine's part: builds the scenes, plays a frame a line of input, prints what a player sees
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Each input line is one frame and prints one summary line, until standard input ends.
Game game = new Game();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine(game.Frame(line));
}

public class Game
{
    public TitleScreen Title;
    public TimerScript Timer;
    public Turret Turret;
    public SteeringWheel Wheel;
    public AudioSource Music;
    public PostSecretEnding Ending;
    Collider car;

    /// <summary>
    /// Children are indexed in call order, which the TextOf and clip readouts depend on.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        return g.AddComponent<T>();
    }

    // A prefab is inactive; its clones are active
    static GameObject Prefab(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Built on an inactive prefab, so the engine skips it while each clone keeps the Rigidbody and
    /// the named sprite that the readout shows.
    /// </summary>
    static Projectile MakeProjectile(string name)
    {
        Projectile p = Prefab(name).AddComponent<Projectile>();
        p.gameObject.AddComponent<Rigidbody>();
        p.DisplayName = name;
        p.Icon = new Sprite { name = name };
        return p;
    }

    /// <summary>
    /// Throws when the child or its Text is missing.
    /// </summary>
    static string TextOf(Component c, int child) => c.transform.GetChild(child).GetComponent<Text>().text;
    static string On(bool b) => b ? "on" : "off";

    public Game()
    {
        SceneManager.LoadScene("Title");
        Title = Make<TitleScreen>("Title Screen");
        Make<Text>("Player 1", Title.transform).text = "Player 1: Space";
        Make<Text>("Player 2", Title.transform).text = "Player 2: click";
    }

    void BuildGameplay()
    {
        // Title keeps its reference after this, so Frame tests Timer, not Title, to tell the
        // scenes apart.
        Object.Destroy(Title.gameObject);
        Timer = Make<TimerScript>("Timer");
        Make<Text>("Time", Timer.transform);
        Timer.startTimer = 60;
        Timer.GameOverPrefab = Prefab("Game Over");

        Turret = Make<Turret>("Turret");
        Turret.Spawnpoint = new GameObject("Spawnpoint").transform;
        Turret.Letter = MakeProjectile("Lettre");
        Turret.Package = MakeProjectile("Colis");
        Turret.PowerLetter = 300;
        Turret.PowerPackage = 500;
        Turret.LetterSound = Prefab("Letter Sound");
        Turret.PackageSound = Prefab("Package Sound");
        Turret.ClipPreview = Make<ClipPreview>("Clip Preview");
        // Four slots, the count Frame reads; ClipPreview.Draw turns on one per projectile held.
        for (int i = 0; i < 4; i++)
        {
            Make<Image>("Slot", Turret.ClipPreview.transform).enabled = false;
        }
        Turret.PickupPreview = Make<PickupPreview>("Pickup Preview");
        // Icon is child 0 and Name child 1, as PickupPreview.Draw and the pickup readout expect.
        Make<Image>("Icon", Turret.PickupPreview.transform);
        Make<Text>("Name", Turret.PickupPreview.transform);
        Turret.Cursor = Make<Image>("Cursor");

        // At the turret's right: aim=90 points at it
        AmmoBox box = Make<AmmoBox>("Ammo Box");
        box.gameObject.tag = "AmmoBox";
        box.gameObject.AddComponent<Collider>();
        // Along yaw 90 the ray from the origin points (1, 0, 0) and meets this 0.5 sphere at t =
        // 5; along yaw 0 it misses by 5.
        box.transform.position = new Vector3(5, 0, 0);
        box.Projectile = Turret.Package;

        Wheel = Make<SteeringWheel>("Steering Wheel");
        Wheel.MaxSteering = 90;
        Music = Make<AudioSource>("Postal Wars Music v.A");
        Ending = Make<PostSecretEnding>("Secret Ending");
        Ending.StrikePrefab = Prefab("Strike");
        // Below the aim
        car = Make<Collider>("Car");
        // A ray at height 0 misses it by 2, past its 0.5 radius, so it serves only as the collider
        // sent with trigger.
        car.transform.position = new Vector3(0, -2, 0);
    }

    // A frame of input, as the README tells
    public string Frame(string line)
    {
        // Only keys named on this line are held, so leaving one out releases it.
        Input.Held.Clear();
        Input.Axes.Clear();
        float dt = 0.1f;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string name = word.Split('=')[0];
            // A failed parse leaves 0, so a bare word gives 0 and dt=2 gives 2.
            float.TryParse(word.Split('=').Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
            switch (name)
            {
                case "dt": dt = value; break;
                // Ignored until gameplay exists, as Turret is null.
                case "aim": Turret?.Spawnpoint.localEulerAngles = new Vector3(0, value, 0); break;
                case "trigger": Ending?.gameObject.SendMessage("OnTriggerEnter", car); break;
                case "collide":
                    // Prefabs are inactive, so only thrown clones get it.
                    Array.ForEach(Object.FindObjectsOfType<Projectile>(), p => p.gameObject.SendMessage("OnCollisionEnter", new Collision()));
                    break;
                default:
                    // Case is ignored; a word with = never parses as a key, so Horizontal=0.5
                    // becomes an axis.
                    if (Enum.TryParse(word, true, out KeyCode key))
                    {
                        Input.Held.Add(key);
                    }
                    else
                    {
                        Input.Axes[name] = value;
                    }
                    break;
            }
        }
        // Runs before the scene check, so gameplay built below first starts on the next line.
        Engine.Frame(dt);

        string scene = SceneManager.GetActiveScene().name;
        // Builds once; Timer is set from then on.
        if (scene != "Title" && !Timer)
        {
            BuildGameplay();
        }
        if (!Timer)
        {
            return $"{scene} | {TextOf(Title, 0)} | {TextOf(Title, 1)}";
        }
        Projectile[] flying = Object.FindObjectsOfType<Projectile>();
        var clip = Enumerable.Range(0, 4).Select(i => Turret.ClipPreview.transform.GetChild(i).GetComponent<Image>()).Where(s => s.enabled);
        // Find skips inactive objects, so game over and strike turn on only for clones, not the
        // prefabs.
        return $"{scene} | time {TextOf(Timer, 0)} | clip [{string.Join(" ", clip.Select(s => s.sprite.name))}] | letters {Turret.LettersThrowsCount}"
            + $" packages {Turret.PackagesThrowsCount} | cursor {On(Turret.Cursor.enabled)} | pickup {TextOf(Turret.PickupPreview, 1)}"
            + $" | wheel {Wheel.transform.localEulerAngles.z} | music {On(Music.enabled)} | game over {On(GameObject.Find("Game Over"))}"
            + $" | strike {On(GameObject.Find("Strike"))} | flying {flying.Length}, {flying.Count(p => p.GetComponent<Rigidbody>().useGravity)} falling";
    }
}
