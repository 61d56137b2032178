using System;
using Soda;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The start: plays the Unity player's part for the game's scripts on the stand-in engine. It
    /// builds the scene being loaded, runs the frame loop in simulated time and taps as a child would.
    /// </summary>
    public static class Program
    {
        public const float Frame = 1f / 30f;

        /// <summary>Builds each scene the game loads, as the player loads the scene file.</summary>
        public static void BuildScenes()
        {
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                Debug.Log("Scene loaded: " + scene.name);
                if (scene.name == ProjectScene.欢迎界面.ToString()) WelcomeScene.Build();
                else if (scene.name == ProjectScene.汽水主场景.ToString()) MainScene.Build();
            };
        }

        /// <summary>Runs frames until done() holds or seconds have passed; says whether it held.</summary>
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            for (float t = 0f; t < seconds; t += Frame)
            {
                if (done()) return true;
                EngineLoop.Step(Frame);
            }
            return done();
        }

        public static int Main()
        {
            BuildScenes();
            SceneManager.LoadScene(ProjectScene.欢迎界面.ToString());
            WelcomeSceneManager welcome = UnityEngine.Object.FindObjectOfType<WelcomeSceneManager>();
            EngineLoop.Run(2f, Frame);

            Debug.Log("Tapping Start at " + Time.time.ToString("0.0") + " s");
            PointerInput.Tap(SceneKit.ScreenPoint(welcome.StartButton));
            if (!RunUntil(() => SceneManager.GetActiveScene().name == ProjectScene.汽水主场景.ToString(), 15f))
            {
                Debug.LogError("The main scene was not loaded.");
                return 1;
            }

            SodaMachineBase first = MainScene.FirstMachine();
            bool started = RunUntil(() => MainScene.MachineStarted(first), 30f);
            Debug.Log(started
                ? "The first factory machine (" + first.MachineType + ") has started at " + Time.time.ToString("0.0") + " s"
                : "The first factory machine did not start.");
            return started ? 0 : 1;
        }
    }
}
