using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The game selection: "GameSelection" holds GameSelectionScript, "MoveCenter" the carousel of
    /// the ten games Game1..Game10 (name, score, six keys, play button; from Game2 on a door with
    /// the keys it needs, and the button hidden until the door opens), with arrows and page dots
    /// Page1..Page10; "SwipeArea" takes the swipe; "RateScript" holds the rate dialog. The buttons
    /// only show where a player taps; the README names what each one calls.
    /// </summary>
    static void GameSelection()
    {
        var canvas = Build.UI("Canvas", null);
        var selection = Build.Obj("GameSelection").Add<GameSelectionScript>();
        var move = Build.UI("MoveCenter", canvas).Add<GameLeftRightMove>();
        Build.Obj("SwipeArea").Add<ScrollScript>();

        // The script names each game's widgets in numbered fields: GameScore1, KeysGame1, KeysNeededFor2...
        void Set(string field, object value) => typeof(GameSelectionScript).GetField(field).SetValue(selection, value);
        selection.KeyOn = Build.Sprite("KeyOn");
        selection.KeyOff = Build.Sprite("KeyOff");
        move.GamesList = new GameObject[10];
        selection.GameName = new Text[10];
        selection.DoorHolder = new GameObject[9];
        selection.PlayButtons = new GameObject[9];
        for (int i = 0; i < 10; i++)
        {
            var game = move.GamesList[i] = Build.UI("Game" + (i + 1), move.gameObject);
            game.Add<DisableGameObject>();
            game.Clips(Build.Clip("LeftIn", 0.3f), Build.Clip("RightIn", 0.3f),
                Build.ClipEnd("LeftOut", "DisableObject", 0.3f), Build.ClipEnd("RightOut", "DisableObject", 0.3f));
            selection.GameName[i] = Build.Text("Name", game, "", 0, 3);
            Set("GameScore" + (i + 1), Build.Text("Score", game, "", 0, -2));
            Set("KeysGame" + (i + 1), Enumerable.Range(1, 6).Select(k => Build.Image("Key" + k, game, "KeyOff", k - 3.5f, 2)).ToArray());
            var play = Build.Button("PlayButton", game, "Play", 0, -3).gameObject;
            if (i == 0) continue;
            selection.PlayButtons[i - 1] = play.Hidden();
            var door = selection.DoorHolder[i - 1] = Build.Image("Door", game, "Door").gameObject;
            door.Clips(Build.Clip("LockDoorOpen", 0.5f), Build.Clip("LockDoorClose", 0.3f));
            Set("KeysNeededFor" + (i + 1), Build.Text("KeysNeeded", door, "", 0, -1));
        }
        move.ButtonLeft = Build.Button("ButtonLeft", canvas, "ArrowLeft", -7.5f, 0);
        move.ButtonRight = Build.Button("ButtonRight", canvas, "ArrowRight", 7.5f, 0);
        move.PageOn = Build.Sprite("PageOn");
        move.PageOff = Build.Sprite("PageOff");
        move.Pages = Enumerable.Range(1, 10).Select(i => Build.Image("Page" + i, canvas, "PageOff", 0.5f * i - 2.75f, -4)).ToArray();

        selection.TotalCoinsText = Build.Text("TotalCoins", canvas, "", -6, -4.5f);
        selection.TotalKeysText = Build.Text("TotalKeys", canvas, "", 6, -4.5f);
        Build.Button("BackButton", canvas, "Back", -7.5f, 4);

        var rate = Build.Obj("RateScript").Add<RateScript>();
        rate.RateDialog = Build.UI("RateDialog", canvas).Hidden();
        rate.RateDialog.Clips(Build.Clip("RateIn", 0.3f), Build.Clip("RateOut", 0.3f));
        Build.Text("RateText", rate.RateDialog, "Do you like the game? Rate it!", 0, 2);
        for (int star = 1; star <= 5; star++) Build.Button("Star" + star, rate.RateDialog, "Star", star - 3, 0);
        Build.Button("RateNoButton", rate.RateDialog, "No", -2, -2);
        Build.Button("RateLaterButton", rate.RateDialog, "Later", 2, -2);
    }
}
