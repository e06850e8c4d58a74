// The host's part, as the Unity player does it: loads the scenes, runs frames of 1/50 s and turns typed lines
// into clicks, key presses and trigger contacts. It holds no game rules.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Screen.width = 1280;
Screen.height = 720;
Scenes.Register();
// LoadScene only marks the scene as pending, so this first frame builds the menu and runs its
// first Start and Update before any input is read.
SceneManager.LoadScene(0);
Engine.RunFrame(0.02f);
// One command per line, until ReadLine gives null at the end of input; an error is printed and the
// loop goes on.
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#")) continue;
    try
    {
        Run(words);
    }
    catch (Exception e)
    {
        // Click calls the game through reflection, so the game's own exception arrives wrapped in
        // TargetInvocationException; the inner one is printed so the message names the game's
        // error.
        var error = e is TargetInvocationException ? e.InnerException : e;
        Console.WriteLine("error: " + error.GetType().Name + ": " + error.Message);
    }
}

void Run(string[] w)
{
    switch (w[0])
    {
        case "wait":
            // Seconds become frames of 0.02 s, rounded: "wait 1.5" runs 75 frames, and anything
            // under 0.01 runs none.
            for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 50); i > 0; i--) Engine.RunFrame(0.02f);
            break;
        case "trigger":
            // Each object gets OnTriggerEnter with the other's Collider, as a physics contact does
            // both ways; an object without a Collider hands the other script null.
            GameObject a = Named(w[1]), b = Named(w[2]);
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
            break;
        case "key":
            // The press is seen only during the next frame run, because RunFrame clears pressed
            // keys at its end.
            Input.PressKey(Enum.Parse<KeyCode>(w[1]));
            break;
        case "screen":
            // Prints every active object that has a Text or an Image, in creation order, with its
            // x and y.
            foreach (var g in Engine.objects.Where(g => g != null && g.activeInHierarchy))
            {
                string at = g.name + " (" + g.transform.position.x + ", " + g.transform.position.y + "): ";
                if (g.GetComponent<Text>() is Text text) Console.WriteLine(at + text.text);
                if (g.GetComponent<Image>() is Image image) Console.WriteLine(at + "fill " + image.fillAmount + ", " + image.color);
            }
            break;
        default:
            Click(w);
            break;
    }
}

// Find matches only objects active in the hierarchy, so a hidden window cannot be named here.
GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

/// Type.Method args: that public method on the first active object of the type, or a static one.
void Click(string[] w)
{
    // The last dot splits the command, so "MivoNor.ShowHide.X" gives the type "MivoNor.ShowHide",
    // matched by Name or FullName.
    int dot = w[0].LastIndexOf('.');
    if (dot < 0) throw new ArgumentException("unknown command " + w[0]);
    string typeName = w[0][..dot], methodName = w[0][(dot + 1)..];
    // The game's assembly is searched before the engine's, and the first type whose name matches
    // wins.
    var type = new[] { typeof(ShopManager).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
        .FirstOrDefault(t => t.Name == typeName || t.FullName == typeName) ?? throw new ArgumentException("unknown type " + typeName);
    // Overloads are told apart only by argument count, and only public methods are found.
    var method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == w.Length - 1)
        ?? throw new ArgumentException("no method " + methodName + " with " + (w.Length - 1) + " arguments");
    // An instance method runs on the first component of that type on an active object, in creation
    // order.
    object target = method.IsStatic ? null : typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null)
        ?? throw new ArgumentException("no active " + typeName);
    // Each word is converted to its parameter's type with the invariant culture, so "1.5" reads
    // the same in every locale.
    var args = method.GetParameters().Select((p, i) => Convert.ChangeType(w[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
    method.Invoke(target, args);
}
