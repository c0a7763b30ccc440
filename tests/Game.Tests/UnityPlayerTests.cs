using UnityEngine;
using Xunit;

/// <summary>The Unity stand-in's rules that the game leans on: prefab cloning, scene loads, presses.</summary>
public class UnityPlayerTests
{
    public class Piece : MonoBehaviour
    {
        public UISprite usItem;
        public UISprite[] ausParts;
        public GameObject goOutside;
    }

    public class Board : MonoBehaviour
    {
        public static bool bOldSceneSeen;
        public static GameObject pressed;
        public static Vector3 mouseAtPress;

        void Go()
        {
            Application.LoadLevel("Next");
            bOldSceneSeen = GameObject.Find("old") != null;
        }

        void OnGemItemClick(GameObject go)
        {
            pressed = go;
            mouseAtPress = Input.GetMouseButtonDown(0) ? Input.mousePosition : Vector3.zero;
        }
    }

    [Fact]
    public void AddChildRemapsReferencesInsideThePrefabAndKeepsOthers()
    {
        Player.Reset();
        var outside = new GameObject("outside");
        Piece prefab = Player.Prefab<Piece>("pfPiece");
        prefab.ausParts = new[] { prefab.usItem };
        prefab.goOutside = outside;

        Piece piece = NGUITools.AddChild(new GameObject("root"), prefab.gameObject).GetComponent<Piece>();

        Assert.NotSame(prefab.usItem, piece.usItem);
        Assert.Same(piece.transform, piece.usItem.transform.parent);
        Assert.Same(piece.usItem, piece.ausParts[0]);
        Assert.Same(outside, piece.goOutside);
    }

    [Fact]
    public void LoadLevelAtTheEndOfTheFrameKeepsOnlyDontDestroyOnLoadObjects()
    {
        Player.Reset();
        Player.RegisterScene("Next", () => new GameObject("built"));
        GameObject kept = new GameObject("kept");
        Object.DontDestroyOnLoad(kept);
        GameObject old = new GameObject("old");
        Player.Place<Board>("board");

        Player.Command("click Board Go");

        Assert.True(Board.bOldSceneSeen);
        Assert.False(old);
        Assert.True(kept);
        Assert.NotNull(GameObject.Find("built"));
        Assert.Equal("Next", Application.loadedLevelName);
    }

    [Fact]
    public void PressSendsTheNearestButtonsMessageToItsTarget()
    {
        Player.Reset();
        Board board = Player.Place<Board>("board");
        for (int i = 0; i < 2; i++)
        {
            UIButtonMessage button = Player.Place<UIButtonMessage>("gem" + i, board.gameObject);
            button.transform.localPosition = new Vector3(i * 90, 0, 0);
            button.target = board.gameObject;
            button.functionName = "OnGemItemClick";
        }

        Player.Command("press 80 10");

        Assert.Equal("gem1", Board.pressed.name);
        Assert.Equal(new Vector3(400, 490, 0).ToString(), Board.mouseAtPress.ToString());
    }
}
