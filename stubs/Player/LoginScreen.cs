// Stand-in for the Login scene file: the login screen's objects, built when the engine loads that scene. LoginUI with its
// credentials form (user name, password, "remember me"), the form's login button, the click-to-start button that
// opens the form, and the EULA dialog (its text area, accept and decline buttons). A player given a user name and password (--user NAME --password PASSWORD) clicks to start, types them
// and presses the login button, as a player would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class LoginScreen
    {
        public static GameObject Build()
        {
            var screen = new GameObject("LoginUI");
            screen.SetActive(false);
            BootScene.addScript(screen, "SubscriptionProvider");
            screen.AddComponent<Animator>();

            var form = new GameObject("LoginAuthForm");
            form.transform.SetParent(screen.transform, false);
            var user = child<InputField>(form, "Username");
            var password = child<InputField>(form, "Password");
            var remember = child<Toggle>(form, "RememberMe");
            Component authForm = BootScene.addScript(form, "LoginAuthForm");
            BootScene.set(authForm, "userInput", user);
            BootScene.set(authForm, "pwInput", password);
            BootScene.set(authForm, "saveToggle", remember);
            remember.onValueChanged.AddListener(on => call(authForm, "handleSaveToggle"));

            Component loginUI = BootScene.addScript(screen, "LoginUI");
            BootScene.set(loginUI, "authDialog", authForm);
            BootScene.set(loginUI, "usernameInput", user);
            BootScene.set(loginUI, "passwordInput", password);
            child<Button>(form, "LoginButton").onClick.AddListener(() => call(loginUI, "Event_LoginIfCredentialsProvided"));
            child<Button>(screen, "ClickToStart").onClick.AddListener(() => form.SetActive(true));

            var eula = new GameObject("EulaDialog");
            eula.transform.SetParent(screen.transform, false);
            Component dialog = BootScene.addScript(eula, "phoenix.login.eula.EulaDialog");
            var area = new GameObject("TextArea");
            area.transform.SetParent(eula.transform, false);
            Component textArea = BootScene.addScript(area, "phoenix.login.eula.EulaTextArea");
            BootScene.set(textArea, "content", child<Text>(area, "Content"));
            BootScene.set(dialog, "textArea", textArea);
            area.SetActive(false);
            child<Button>(area, "Accept").onClick.AddListener(() => call(dialog, "Accept"));
            child<Button>(area, "Decline").onClick.AddListener(() => call(dialog, "Decline"));
            screen.SetActive(true);
            return screen;
        }

        /// What a player does on the screen: clicks to start, types the user name and password, presses the login button.
        public static void LogIn(GameObject screen, string username, string password)
        {
            screen.transform.Find("ClickToStart").GetComponent<Button>().onClick.Invoke();
            Transform form = screen.transform.Find("LoginAuthForm");
            form.Find("Username").GetComponent<InputField>().text = username;
            form.Find("Password").GetComponent<InputField>().text = password;
            form.Find("LoginButton").GetComponent<Button>().onClick.Invoke();
        }

        static T child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        static void call(Component component, string method)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(component, null);
        }
    }
}
