using System;
using System.Linq;
using SolriVia;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part for the library: makes one scene with its agents, sounds and twine, asks
/// the library for effects by name, runs frames and prints what the library made of them.
/// </summary>
public class LibraryExample
{
    public static void MakeScene()
    {
        GameObject sparklers = new GameObject("Sparklers");
        sparklers.AddComponent<SparklerManager>();
        Agent<SparklerAgent>(sparklers, "Sparkle").gameObject.AddComponent<ParticleSystem>();
        Agent<SparklerAgent_Looper>(sparklers, "Fountain").gameObject.AddComponent<ParticleSystem>();
        // The icon agent starts at scale zero, so the scales printed later show what the library
        // did to it.
        Agent<SparklerAgent_Icon>(sparklers, "Icon").transform.localScale = Vector3.zero;
        GameObject prefab = new GameObject("Confetti");
        prefab.AddComponent<Rigidbody>();
        // The prefab is parked below the scene. It has a Rigidbody too, so the list printed at the
        // end includes it beside any copies.
        prefab.transform.position = Vector3.down * 100;
        Agent<SparklerAgent_Instantiator>(sparklers, "Instantiator").prefabs = new[] { prefab };

        GameObject sounds = new GameObject("Sounds");
        sounds.AddComponent<GlobalSounds>();
        foreach (string sound in new[] { "Pop", "Splash", "Fanfare1" })
        {
            Child(sounds, sound).AddComponent<AudioSource>();
        }

        GameObject twine = new GameObject("Twine");
        twine.AddComponent<LineRenderer>();
        TwineRenderer twineRenderer = twine.AddComponent<TwineRenderer>();
        twineRenderer.minColour = new Color(1, 0, 0);
        twineRenderer.maxColour = new Color(1, 1, 0);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Creates a named child holding agent T, with minimum emission 5 and maximum emission 10.
    /// </summary>
    static T Agent<T>(GameObject manager, string name) where T : SparklerAgent, new()
    {
        T agent = Child(manager, name).AddComponent<T>();
        agent.minEmission = 5;
        agent.maxEmission = 10;
        return agent;
    }

    public static void Main()
    {
        Host.Reset();
        Host.scenes.Add(("Library Example", MakeScene));
        Host.Start(0);
        // One frame before any call, so that GlobalSounds.Start has filled its name table before
        // PlayGlobal runs.
        Host.Frames(1);

        SparklerManager.Emit("Sparkle", new Vector3(1, 2, 3));
        SparklerManager.Emit("Fountain", Vector3.zero);
        SparklerManager.Emit("Icon", Vector3.up);
        SparklerManager.Emit("Instantiator", Vector3.one, 3);
        // No child is named Nothing; this call and the Stop below show how the library handles an
        // unknown name.
        SparklerManager.Emit("Nothing", Vector3.zero);
        GlobalSounds.PlayGlobal("Pop");
        TwineRenderer.Play("Twine", Vector3.zero, new Vector3(4, 0, 0));
        Host.Frames(2);

        // The twine is the only LineRenderer in the scene.
        LineRenderer line = Object.FindObjectOfType<LineRenderer>(false);
        string points = string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i)));
        Console.WriteLine("Twine: points " + points + ", widths " + line.startWidth + " to " + line.endWidth + ", colours " + line.startColor + " to " + line.endColor);
        Host.Frames(30);
        Transform icon = Object.FindObjectOfType<SparklerAgent_Icon>(false).transform;
        Console.WriteLine("Icon shown: scale " + icon.localScale);
        SparklerManager.Stop("Fountain");
        SparklerManager.Stop("Icon");
        SparklerManager.Stop("Nothing");
        Host.Frames(120);

        Console.WriteLine("Icon stopped: scale " + icon.localScale);
        foreach (ParticleSystem particles in Object.FindObjectsOfType<ParticleSystem>())
        {
            Console.WriteLine("Agent " + particles.name + ": " + particles.particleCount + " particles, " + (particles.isPlaying ? "playing" : "stopped"));
        }
        Console.WriteLine("Instantiator made: " + string.Join(", ", Array.ConvertAll(Object.FindObjectsOfType<Rigidbody>(), r => r.name + " at " + r.transform.position)));
        Console.WriteLine("Twine after it played: line " + (line.enabled ? "on" : "off") + ", widths " + line.startWidth + " to " + line.endWidth + ", colours " + line.startColor + " to " + line.endColor);
        // Only Pop was asked for, so Splash and Fanfare1 show whether anything else played.
        foreach (AudioSource sound in Object.FindObjectOfType<GlobalSounds>(false).GetComponentsInChildren<AudioSource>())
        {
            Console.WriteLine("Sound " + sound.name + ": " + (sound.isPlaying ? "played" : "silent"));
        }
    }
}
