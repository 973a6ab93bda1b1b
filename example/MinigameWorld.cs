// The minigame's leaderboard in the world: a board (UIClickable3D) opens MinigameLeaderboard's panel
// with ten rows (rank; name and score) and the player's own score under its "Your Score" label.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void MinigameWorld(World w)
    {
        var lb = B.Add<MinigameLeaderboard>("MinigameLeaderboard", w.Canvas);
        var c = (lb.rangkingCanvas = B.Obj("rangkingCanvas", lb.transform, false)).transform;
        B.Text("Title", c, "Leaderboard Koin");
        lb.loadingText = B.Add<Text>("loadingText", c).gameObject;
        lb.loadingText.GetComponent<Text>().text = "Loading..";
        var panel = (lb.leaderboardpanel = B.Obj("leaderboardpanel", c)).transform;
        for (int i = 0; i < 10; i++)
        {
            var row = B.Obj("Row", panel, false).transform;
            B.Add<Text>("Rank", B.Obj("RankBox", row).transform);
            var info = B.Obj("Info", row).transform;
            B.Add<Text>("Username", info);
            B.Add<Text>("Score", info);
            lb.prefabLeaderboard.Add(row.gameObject);
        }
        var own = B.Add<Text>("OwnLabel", c).transform;
        lb.ownHiscore = B.Obj("ownHiscore", B.Obj("OwnRow", own).transform, false);
        B.Add<Text>("Username", lb.ownHiscore.transform);
        B.Add<Text>("Score", lb.ownHiscore.transform);
        B.Button("BtnCloseLeaderboard", c, lb.CloseLeaderboard, "X");
        B.Clickable(B.Obj("Leaderboard"), "Leaderboard", lb.GetLeaderboard);
    }
}
