/*
 * Builds the debate scene and drives its Fungus flowchart, graph, interruption animation, speech
 * boxes and choice screen through command words. The flowchart's four variables link the parts:
 * "start" and "interrupt" set its booleans, "score" sets its integers, and Graph and PlayAnim
 * react to them on later frames. Choices go into GameController's list. ShowPlayerChoices opens
 * the hidden choices screen, and the screen's close button lets the command go on. Show reports
 * the lines, the mood icon, the animation, the boxes, the choices, the screen and the command's
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using AbstractSpeechBox;
using Fungus;
using UnityEngine;
using UnityEngine.UI;

// The debate scene's objects with the field values that the scene holds; the words play its flowchart.
public class DebateScene : Scene
{
    public GameController controller;
    public Flowchart flowchart;
    public Graph graph;
    public PlayAnim playAnim;
    public PlayerChoicesScreen screen;
    public ShowPlayerChoices command;
    /// <summary>
    /// Every box that "say" creates, kept so that Show can report where each one was placed.
    /// </summary>
    public List<SpeechBox> boxes = new List<SpeechBox>();
    /// <summary>
    /// Set when "choices" first runs the command, so that Show can tell "not run" apart from
    /// "continued".
    /// </summary>
    bool ran;

    public DebateScene()
    {
        Host.Reset();
        controller = Make("GameController").AddComponent<GameController>();
        controller.playerMouth = Make("PlayerMouth", -5, 1).transform;
        controller.enemyMouth = Make("EnemyMouth", 5, 1).transform;
        controller.speechBox = Make("SpeechBox").AddComponent<SpeechBox>();

        flowchart = Make("Flowchart").AddComponent<Flowchart>();
        // GetVariable looks variables up by key and gives null when the key is missing, so each
        // key used by Do, Graph or PlayAnim has to be added here.
        flowchart.variables.Add(new BooleanVariable { key = "waitToStart" });
        flowchart.variables.Add(new BooleanVariable { key = "playAnim" });
        flowchart.variables.Add(new IntegerVariable { key = "playerScore" });
        flowchart.variables.Add(new IntegerVariable { key = "opponentScore" });

        graph = Make("Graph").AddComponent<Graph>();
        graph.origin = Make("Origin").transform;
        graph.length = 10;
        graph.lineMaterial = new Material();
        graph.flowchart = flowchart;
        graph.playerVariableName = "playerScore";
        graph.opponentVariableName = "opponentScore";
        graph.playerGraphObject = Make("PlayerLine");
        graph.opponentGraphObject = Make("OpponentLine");
        // The five mood icons share one position; Icon reports whichever ones are enabled.
        graph.smiley = Make("smiley", 0, 3).AddComponent<SpriteRenderer>();
        graph.medSmile = Make("medSmile", 0, 3).AddComponent<SpriteRenderer>();
        graph.neutral = Make("neutral", 0, 3).AddComponent<SpriteRenderer>();
        graph.medFrown = Make("medFrown", 0, 3).AddComponent<SpriteRenderer>();
        graph.frowny = Make("frowny", 0, 3).AddComponent<SpriteRenderer>();

        playAnim = Make("PlayAnim").AddComponent<PlayAnim>();
        playAnim.flowchart = flowchart;
        playAnim.anim = Make("Interruption").AddComponent<Animation>();

        GameObject screenObject = Make("PlayerChoicesScreen");
        screen = screenObject.AddComponent<PlayerChoicesScreen>();
        screen.body = Make("Body");
        screen.body.transform.SetParent(screenObject.transform);
        screen.panel = Make("ChoicePanel").AddComponent<ChoicePanel>();
        screen.panel.text = screen.panel.gameObject.AddComponent<Text>();
        // The screen starts hidden, so "close" is refused until the command displays it.
        screenObject.SetActive(false);

        command = Make("ShowPlayerChoices").AddComponent<ShowPlayerChoices>();
        command.playerChoicesScreen = screenObject;
        Host.Play(0);
    }

    /// <summary>
    /// Returns "" when the word acted, a message when the screen is already hidden, and null for an
    /// unknown word or missing arguments, so that Program prints the usage.
    /// </summary>
    public override string Do(string word, Queue<string> words)
    {
        float player;
        float opponent;
        switch (word)
        {
            case "start":
                flowchart.GetVariable<BooleanVariable>("waitToStart").value = true;
                return "";
            case "score":
                // Both numbers are needed and each is truncated; "7.9 -3" sets scores of 7 and -3.
                // A bad first number still takes one word off the queue.
                if (!Number(words, out player) || !Number(words, out opponent))
                    return null;
                flowchart.GetVariable<IntegerVariable>("playerScore").value = (int)player;
                flowchart.GetVariable<IntegerVariable>("opponentScore").value = (int)opponent;
                return "";
            case "interrupt":
                flowchart.GetVariable<BooleanVariable>("playAnim").value = true;
                return "";
            case "say":
                // A missing word becomes "", which fails the check below and gives null.
                string who = words.Count > 0 ? words.Dequeue() : "";
                if (who != "player" && who != "enemy")
                    return null;
                boxes.Add(controller.InstantiateSpeechBox(who == "player" ? CharacterType.PLAYER : CharacterType.ENEMY));
                return "";
            case "ask":
                // Adds an empty choice and marks it as pending, so that the next "answer" fills
                // it.
                controller.choices.Add(new Choice());
                controller.pendingChoice = true;
                return "";
            case "answer":
                if (words.Count == 0)
                    return null;
                // AddPlayerChoice fills only a pending choice: an answer without one, or a second
                // answer to the same one, leaves the list unchanged.
                controller.AddPlayerChoice(words.Dequeue());
                return "";
            case "choices":
                // Set before Execute, because Execute leaves the command running until the screen
                // closes.
                ran = true;
                command.Execute();
                return "";
            case "close":
                if (!screen.gameObject.activeSelf)
                    return "the screen is hidden | ";
                // Closing hides the screen and continues the command, so Show then reports
                // "continued".
                screen.OnScreenClose();
                return "";
            case "over":
                controller.gameOver = true;
                return "";
        }
        return null;
    }

    public string Icon()
    {
        // The icons are checked in this fixed order, best mood first, and every enabled icon is
        // named.
        SpriteRenderer[] icons = { graph.smiley, graph.medSmile, graph.neutral, graph.medFrown, graph.frowny };
        return string.Join(" ", icons.Where(icon => icon.enabled).Select(icon => icon.gameObject.name));
    }

    static string Points(string name, GameObject graphObject)
    {
        LineRenderer line = graphObject.GetComponent<LineRenderer>();
        int count = line.positionCount;
        // Reports the number of points and, when there is at least one, the last point's height to
        // one decimal.
        return $"{name} line {count} points" + (count > 0 ? $" at {line.GetPosition(count - 1).y:F1}" : "");
    }

    public override string Show()
    {
        return Points("player", graph.playerGraphObject) + " | " + Points("opponent", graph.opponentGraphObject)
            + " | icon " + Icon()
            + " | animation " + (playAnim.anim.played.Count > 0 ? playAnim.anim.played.Last() : "none")
            + $" | boxes [{string.Join(", ", boxes.Select(box => $"{box.transform.position} turned {box.transform.rotation.eulerAngles}"))}]"
            + $" | choices [{string.Join(", ", controller.choices.Select(choice => $"\"{choice.playerChoice}\""))}]"
            + " | screen " + (screen.gameObject.activeSelf ? "shown [" + string.Join(", ", screen.body.transform.Cast<Transform>().Select(panel => panel.GetComponent<Text>().text)) + "]" : "hidden")
            + " | command " + (!ran ? "not run" : command.IsExecuting() ? "waiting" : "continued");
    }
}
