// The map: MainGame.
public static partial class SceneTable
{
    static void MainGame()
    {
    }
}
