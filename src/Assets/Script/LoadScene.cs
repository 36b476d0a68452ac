/*
 * Requests the GameMain scene by name through SceneManager.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// シーン遷移
/// </summary>
public static class LoadScene
{
    public static void Load_GameMain()
    {
        SceneManager.LoadScene("GameMain");
    }
}
