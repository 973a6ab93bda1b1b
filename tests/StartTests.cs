using Xunit;

public class StartTests
{
    [Fact]
    public void Start_ShowsTheMenu_AndATypedLoginReachesTheLoggedInPanel()
    {
        using var s = new Session();
        var menu = s.Show();
        Assert.Contains("== Menu Utama", menu);
        Assert.Contains("panelInit", menu);
        Assert.DoesNotContain("panelAlreadyLogin", menu);

        s.Run("press BtnOpenLogin");
        s.Login("dosen@campus.example", "dosen123");
        var shown = s.Show();
        Assert.Contains("panelAlreadyLogin", shown);
        Assert.Contains("tUsername \"Budi Santoso\"", shown);
        Assert.Contains("? unknown command: jump", s.Run("jump"));
    }
}
