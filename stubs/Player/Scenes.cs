// Stand-in for the engine's scene files that the game loads by name: "Main" is the boot scene (BootScene), "Login" the
// login screen (LoginScreen); any other scene loads empty. A player given a user name and password types them on the
// login screen once it has started.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Scenes
    {
        public const string Main = "Main";
        public const string Login = "Login";

        public static void Install(string splashMovie, string username = null, string password = null)
        {
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == Main)
                {
                    BootScene.Build(splashMovie);
                }
                else if (scene.name == Login)
                {
                    GameObject screen = LoginScreen.Build();
                    if (username != null && password != null)
                    {
                        var player = new GameObject("Player").AddComponent<PlayerAtTheScreen>();
                        player.Screen = screen;
                        player.Username = username;
                        player.Password = password;
                    }
                }
            };
        }

        /// The player before the login screen: once the screen has started, logs in.
        class PlayerAtTheScreen : MonoBehaviour
        {
            public GameObject Screen;
            public string Username, Password;
            int frames;

            void Update()
            {
                if (++frames < 2) return;
                LoginScreen.LogIn(Screen, Username, Password);
                Destroy(gameObject);
            }
        }
    }
}
