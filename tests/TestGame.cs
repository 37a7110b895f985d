using System;
using System.Collections.Generic;
using System.IO;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework.GamerServices;
using StarterGame2D;
using Xunit;
using Assert = Xunit.Assert;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Drives a new Game the way the program runs it: frames, input lines and registered objects.
    /// </summary>
    internal static class TestGame
    {
        /// <summary>
        /// A new game, one frame run, in a fresh current directory with nothing saved.
        /// </summary>
        public static Game Start(bool trial = true)
        {
            string dir = Path.Combine(Path.GetTempPath(), "sg2d-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "storage", "hdpinball"));
            Environment.CurrentDirectory = dir;
            Game game = new Game();
            game.RunOneFrame();
            Guide.SimulateTrialMode = trial;
            return game;
        }

        public static GameState State => Game.Instance.GameState;

        public static List<string> Played => Game.Instance.Engine.SFXDevice.PlayedCues;

        public static GUIControl Content => GUICanvas.Instance.ContentControl;

        public static string Screen => GUICanvas.Instance.Screen;

        public static string[] Lines => Screen.Split(Environment.NewLine);

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.Instance.RunOneFrame();
            }
        }

        /// <summary>
        /// Each line, such as "gamepad0 Start", is pressed and released, then a frame runs.
        /// </summary>
        public static void Input(params string[] lines)
        {
            foreach (string line in lines)
            {
                Assert.True(InputManager.Instance.PostTypedLine(line), line);
                Frames(1);
            }
        }

        /// <summary>
        /// Start on pad 0, so the main menu is showing.
        /// </summary>
        public static Game ToMenu(bool trial = true)
        {
            Game game = Start(trial);
            Input("gamepad0 Start");
            return game;
        }

        public static T Register<T>(T obj, string name, params TorqueComponent[] components) where T : TorqueObject
        {
            obj.Name = name;
            foreach (TorqueComponent component in components)
            {
                obj.Components.AddComponent(component);
            }
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        /// <summary>
        /// Delivers a collision the way a scene's collision component calls its handler.
        /// </summary>
        public static void Collide(T2DOnCollisionDelegate handler, T2DSceneObject ours, T2DSceneObject theirs)
        {
            T2DResolveCollisionDelegate resolve = null;
            T2DCollisionMaterial material = null;
            handler(ours, theirs, new T2DCollisionInfo(), ref resolve, ref material);
        }

        /// <summary>
        /// Saves the given text as hdpinball's "playerscore".
        /// </summary>
        public static void SaveScores(string xml)
        {
            File.WriteAllText(Path.Combine("storage", "hdpinball", "playerscore.xml"), xml);
        }

        public static string ScoresXml(params object[] tagsAndScores)
        {
            string rows = "";
            for (int i = 0; i < tagsAndScores.Length; i += 2)
            {
                rows += "<HighScore><Score>" + tagsAndScores[i + 1] + "</Score><GamerTag>" + tagsAndScores[i] + "</GamerTag></HighScore>";
            }
            return "<SaveData><Scores>" + rows + "</Scores></SaveData>";
        }
    }
}
