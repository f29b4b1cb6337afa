// Plays the game as the start does, in a fresh data folder, stepping frames instead of waiting.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Zendanor.Core;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Player
    {
        /// <summary>A new data folder and a fresh engine: the first run of the game on a device, whose save says the
        /// tutorial is over unless the tutorial is asked for.</summary>
        public static string NewDevice(bool network = false, bool tutorial = false)
        {
            Engine.Reset();   // the last game ends on its own device
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            if (!tutorial) File.WriteAllText(Path.Combine(dir, "Zendanor.Data.TutorialData.txt"), "{\"currentTPNumber\":-1,\"countCompletedTPNum\":4,\"isFinished\":true}");
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
            Environment.SetEnvironmentVariable("GAME_NETWORK", network ? "1" : null);
            Relaunch();
            return dir;
        }

        /// <summary>Closes the game and opens it again on the same device.</summary>
        public static void Relaunch()
        {
            Engine.Reset();
            Holoville.HOTween.HOTween.Kill();   // a tween of the last game's objects ends with them
            SceneTable.Register();
        }

        /// <summary>Steps frames until the condition holds; fails after the given seconds of game time.</summary>
        public static void RunUntil(Func<bool> condition, float seconds = 60f)
        {
            for (float t = 0; t < seconds; t += 1f / 30f)
            {
                if (condition()) return;
                Engine.Step(1f / 30f);
            }
            Assert.True(condition(), "not reached in " + seconds + " s of game time");
        }

        public static void Run(float seconds) { for (float t = 0; t < seconds; t += 1f / 30f) Engine.Step(1f / 30f); }

        /// <summary>Boots, then runs until the map's entry is over.</summary>
        public static void EnterMap() { Boot(); WaitForMap(); }

        /// <summary>Runs until the map's entry is over: its dolls placed, its cut scene played.</summary>
        public static void WaitForMap()
        {
            RunUntil(() => MainGameFacade.Instance.MapController.dollsMapDict.Count > 0 && !MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed, 90f);
        }

        /// <summary>A tap on the object's button (its tk2dUIItem).</summary>
        public static void Tap(string path) { GameObject.Find(path).GetComponent<tk2dUIItem>().SimulateClick(); }

        /// <summary>Plays the Preloader and runs until the map is loaded.</summary>
        public static void Boot()
        {
            Engine.Play("Preloader");
            RunUntil(() => Application.loadedLevelName == "MainGame", 60f);
        }
    }
}
