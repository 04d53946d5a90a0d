using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part, building the scenes "Prot" and "Result" in code and running the
/// frames whose held keys standard input names, a line each, at 60 frames a second.
/// </summary>
public static class Program
{
    public static GameObject[] Sections;
    public static Mesh FieldMesh;

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Register();
        SceneManager.LoadScene("Prot");
        Engine.Frame();

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // "Space W x30" holds Space and W for 30 frames; a line without xN is one frame.
            Match repeat = Regex.Match(line, @"^(.*?)\s*\bx(\d+)\s*$");
            string[] names = (repeat.Success ? repeat.Groups[1].Value : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (names.Any(n => !Enum.TryParse(n, true, out KeyCode _)))
            {
                Console.WriteLine("unknown key in: " + line);
                continue;
            }
            KeyCode[] keys = names.Select(n => Enum.Parse<KeyCode>(n, true)).ToArray();
            for (int i = repeat.Success ? int.Parse(repeat.Groups[2].Value) : 1; i > 0 && !quit; i--)
            {
                long start = Stopwatch.GetTimestamp();
                Engine.Frame(keys);
                TimeSpan rest = TimeSpan.FromSeconds(1.0 / 60.0) - Stopwatch.GetElapsedTime(start);
                if (rest > TimeSpan.Zero) Thread.Sleep(rest);
            }
            Console.WriteLine(Show());
        }
    }

    public static void Register()
    {
        Engine.Register("Prot", BuildProt);
        Engine.Register("Result", () => new GameObject("Result").AddComponent<EndGame>());
    }

    private static void BuildProt()
    {
        GameObject player = new GameObject("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<Renderer>();
        player.AddComponent<Move>();

        Sections = new[] { 0, 4, 8, 12 }.Select(x => Place(new GameObject("Section"), new Vector3(x, -1, 0), new Vector3(4, 1, 1))).ToArray();
        foreach (GameObject section in Sections)
        {
            section.AddComponent<Collider>();
            section.AddComponent<FieldRotate>();
        }

        // A strip from x = -2 to 14 with a vertex every 0.5 at y = -0.5 and y = -1.5.
        GameObject field = new GameObject("Field");
        FieldMesh = field.AddComponent<MeshFilter>().mesh;
        Vector3[] vertices = Enumerable.Range(0, 33).SelectMany(i => new[] { new Vector3(-2 + i * 0.5f, -0.5f, 0), new Vector3(-2 + i * 0.5f, -1.5f, 0) }).ToArray();
        FieldMesh.vertices = vertices;
        FieldMesh.normals = vertices.Select(v => new Vector3(0, 0, -1)).ToArray();
        field.AddComponent<FieldTwist>();

        GameObject death = Place(new GameObject("Death") { tag = "Death_01" }, new Vector3(6, -10, 0), new Vector3(100, 1, 1));
        death.AddComponent<Collider>();

        new GameObject("Fps").AddComponent<FpsDisplay>();

        GameObject power = new GameObject("Power");
        power.AddComponent<Text>();
        power.AddComponent<PowerCnt>().PowerCnt_object = power;
    }

    private static GameObject Place(GameObject gameObject, Vector3 position, Vector3 scale)
    {
        gameObject.transform.position = position;
        gameObject.transform.localScale = scale;
        return gameObject;
    }

    /// <summary>
    /// What the scene shows: its name and, in Prot, the player, the power text, each section's y and
    /// the y of the field's vertices at its right end, then the label drawn in the last frame.
    /// </summary>
    public static string Show()
    {
        if (Engine.Scene != "Prot") return Engine.Scene;

        GameObject player = GameObject.Find("Player");
        string colour = player.GetComponent<Renderer>().material.color == Color.red ? "red" : "blue";
        Vector3[] vertices = FieldMesh.vertices;
        return $"Prot position {player.transform.position} velocity {player.GetComponent<Rigidbody>().velocity} {colour}"
            + $" | {GameObject.Find("Power").GetComponent<Text>().text}"
            + $" | sections {string.Join(" ", Sections.Select(s => s.transform.position.y.ToString("F2")))}"
            + $" | field end {vertices[^2].y:F2} {vertices[^1].y:F2} | FPS {GUILayout.Drawn}";
    }
}
