/*
 * Turns one typed line into a game action. The first word, in any case, picks a Host call: tap,
 * drag, send, key or wait. "list" prints a description of each active object, and "quit" is the
 * only command that returns false. Object words go through Find, which also reads an optional "#n"
 * suffix. Errors from missing words, bad numbers or unknown objects are caught and printed, so the
 * input loop keeps running.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands a person plays with: list, tap, drag, send, key, wait and quit.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command line; false when the player quits.</summary>
    public static bool Execute(string line)
    {
        // RemoveEmptyEntries folds runs of spaces, so a blank or all-space line gives zero words
        // and does nothing.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0].ToLowerInvariant())
            {
                case "quit":
                    return false;
                case "list":
                    // With no filter the filter is the empty string, and IndexOf("") is 0 for
                    // every line, so every active object is listed.
                    Console.Write(List(words.Length > 1 ? string.Join(" ", words.Skip(1)) : ""));
                    break;
                case "tap":
                    // The rest of the line names the object: a script's names may hold spaces.
                    Host.Tap(Find(string.Join(" ", words.Skip(1))));
                    break;
                case "drag":
                    var dragged = Find(words[1]);
                    // Four or more words make words[2] and words[3] a screen offset, so "drag
                    // Jewel 10 -5" ends at the jewel's screen point plus (10, -5). Otherwise
                    // words[2] names the target object.
                    Vector2 to = words.Length > 3
                        ? Host.ScreenPoint(dragged.transform.position) + new Vector2(Number(words[2]), Number(words[3]))
                        : Host.ScreenPoint(Find(words[2]).transform.position);
                    Host.Drag(dragged, to);
                    break;
                case "send":
                    Send(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
                    break;
                case "key":
                    if (words[1].ToLowerInvariant() != "escape") throw new ArgumentException("the only key is escape");
                    Host.PressKey(KeyCode.Escape);
                    break;
                case "wait":
                    Host.Run(Number(words[1]));
                    break;
                default:
                    Console.WriteLine("commands: list [text], tap OBJECT, drag OBJECT TARGET, drag OBJECT DX DY, send OBJECT METHOD [ARG], key escape, wait SECONDS, quit");
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            // A command typed without its needed words indexes past the array and lands here.
            // Exception types other than these three are not caught.
            Console.WriteLine(e is IndexOutOfRangeException ? "missing a word: " + line : e.Message);
        }
        return true;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse in any locale. Unparsable text throws a
    /// FormatException, which Execute catches.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>An active object by name or path; name#2 picks the second of that name.</summary>
    public static GameObject Find(string word)
    {
        // LastIndexOf lets a name hold an earlier '#'. For "Jewel#2", hash is 5, nth is 2 and the
        // name is "Jewel". A '#' at index 0 is not a suffix, so "#2" is looked up whole.
        int hash = word.LastIndexOf('#');
        int nth = hash > 0 ? int.Parse(word.Substring(hash + 1)) : 1;
        var go = Host.FindActive(hash > 0 ? word.Substring(0, hash) : word, nth);
        return go ?? throw new ArgumentException("no active object " + word);
    }

    // The store's answers come from the store alone: no button calls them.
    static readonly string[] StoreAnswers = { "InAppKupljen", "SetCanBuy", "SetAdsOn" };

    /// <summary>What a UI button does: calls the method on the object's scripts, then a frame passes.</summary>
    static void Send(GameObject target, string method, string arg)
    {
        // These names are refused before any message is sent.
        if (StoreAnswers.Contains(method)) throw new ArgumentException(method + " is the store's answer, not a button");
        if (!Host.SendMessage(target, method, arg)) throw new ArgumentException("no method " + method + " on " + target.name);
        // The frame only passes after a send that found its method.
        Host.Frame();
    }

    /// <summary>The screen: every active object whose line holds the text.</summary>
    public static string List(string filter)
    {
        var text = new StringBuilder();
        foreach (var go in Host.ActiveObjects)
        {
            var line = Describe(go);
            // The match ignores case and checks the filter against the whole line, path included.
            if (line.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0) text.AppendLine(line);
        }
        return text.ToString();
    }

    static string Describe(GameObject go)
    {
        var path = go.name;
        // Each parent's name is prepended while walking up, so the path reads from the root down,
        // e.g. "Canvas/GameplayPanel/ScoreText".
        for (var t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
        var line = new StringBuilder(path);
        if (go.tag != "Untagged") line.Append(" #" + go.tag);
        var sprite = go.GetComponent<SpriteRenderer>();
        // A sprite whose colour alpha is 0 is marked hidden, though the object is still active.
        if (sprite != null) line.Append(" sprite:" + sprite.sprite?.name + (sprite.color.a == 0 ? " (hidden)" : ""));
        var image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) line.Append(" image:" + image.sprite.name);
        // A UI Text label wins over a TextMesh on the same object.
        var label = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
        if (label != null) line.Append(" \"" + label + "\"");
        var button = go.GetComponent<Button>();
        if (button != null) line.Append(button.interactable ? " [button]" : " [button off]");
        var anim = go.GetComponent<Animation>();
        // Names the first clip in the Animation's list that is playing.
        if (anim != null && anim.isPlaying) line.Append(" playing:" + anim.clips.First(c => anim.IsPlaying(c.name)).name);
        var p = go.transform.position;
        // "0.##" prints up to two decimals, so 1.5 shows as "1.5" and 2 as "2".
        line.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", p.x, p.y));
        return line.ToString();
    }
}
