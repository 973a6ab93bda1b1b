// SKELETON (to be written by the world-managers work)
public class MiniGame1GameManager : GameManager
{
    public static new MiniGame1GameManager _instace;
}
