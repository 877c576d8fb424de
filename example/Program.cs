// The start: plays the Unity player's part, and no more. Unity would load the scenes and call the
// scripts; here the stand-in's frames do, and the console shows the game's own Debug output.
using RaltaVan;
using RaltaVan.Screen;
using RaltaVan.Screen.Splash;
using RaltaVan.Screen.StartScreen;
using UnityEngine;

public static class UnityPlayer
{
    /// <summary>
    /// What the scenes hold: the main menu, and the credits tagged "Credits".
    /// </summary>
    public static void RegisterScenes()
    {
        StandIn.RegisterScene("StartUp_Mobile", () => new GameObject("StartScreen").AddComponent<StartScreenContainer>());
        StandIn.RegisterScene("Credits_Mobile", () => new GameObject("Credits") { tag = "Credits" }.AddComponent<CreditScreen>());
    }

    /// <summary>
    /// The first scene: the container, woken as it is added, and the splash tagged "SplashScreen".
    /// </summary>
    public static SeldevexContainer LoadFirstScene()
    {
        new GameObject("SeldevexContainer").AddComponent<SeldevexContainer>();
        new GameObject("SplashScreen") { tag = "SplashScreen" }.AddComponent<SplashScreenManager>();
        return SeldevexContainer.GetTheSeldevex();
    }

    public static void Main()
    {
        RegisterScenes();
        SeldevexContainer container = LoadFirstScene();
        // As the splash scene does.
        container.ShowSplashScreen();
        for (int frame = 0; frame < 1000 && container.actStartScreen == null; frame++)
        {
            StandIn.RunFrame();
        }
        // As the menu's new game button does.
        container.StartGame();
        for (int frame = 0; frame < 5; frame++)
        {
            StandIn.RunFrame();
        }
    }
}
