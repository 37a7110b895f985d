// Stand-in for Torque X's engine loop (GarageGames.Torque.Sim, .XNA and .GameUtil): ticks, the
// real-time schedule, input routed to the canvas content, sounds and the game class. Scene files
// are recorded, not read.
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Storage;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace GarageGames.Torque.Sim
{
    public class Move
    {
    }

    public interface ITickObject
    {
        void ProcessTick(Move move, float dt);
        void InterpolateTick(float k);
    }

    /// <summary>
    /// Each frame every registered owner's callbacks get ProcessTick(null, dt).
    /// </summary>
    public class ProcessList
    {
        private readonly List<KeyValuePair<TorqueObject, ITickObject>> _callbacks = new List<KeyValuePair<TorqueObject, ITickObject>>();

        public static ProcessList Instance { get; internal set; } = new ProcessList();

        public void AddTickCallback(TorqueObject obj, ITickObject tickObject)
        {
            _callbacks.Add(new KeyValuePair<TorqueObject, ITickObject>(obj, tickObject));
        }

        /// <summary>
        /// Each frame gives one ProcessTick with that frame's scaled time and a null move, and
        /// InterpolateTick is never called. This is unlike Torque X, which ticks objects at a fixed
        /// rate and interpolates between ticks.
        /// </summary>
        internal void Tick(float dt)
        {
            foreach (KeyValuePair<TorqueObject, ITickObject> callback in _callbacks.ToArray())
            {
                if (callback.Key.IsRegistered)
                {
                    callback.Value.ProcessTick(null, dt);
                }
            }
            _callbacks.RemoveAll(callback => !callback.Key.IsRegistered);
        }
    }

    public class ScheduledEventArguments : EventArgs
    {
    }

    public delegate void ScheduledEventDelegate(object sender, ScheduledEventArguments scheduleEventArguments);

    /// <summary>
    /// Fires each scheduled event once, after that much real frame time.
    /// </summary>
    public class EventSchedule
    {
        private readonly List<KeyValuePair<double, ScheduledEventDelegate>> _events = new List<KeyValuePair<double, ScheduledEventDelegate>>();
        private double _now;

        public void Schedule(int milliseconds, ScheduledEventDelegate scheduledEvent)
        {
            _events.Add(new KeyValuePair<double, ScheduledEventDelegate>(_now + milliseconds / 1000.0, scheduledEvent));
        }

        internal void Advance(float seconds)
        {
            _now += seconds;
            foreach (KeyValuePair<double, ScheduledEventDelegate> due in _events.Where(e => e.Key <= _now).ToArray())
            {
                _events.Remove(due);
                due.Value(this, new ScheduledEventArguments());
            }
        }
    }

    public class InputMap
    {
        public delegate void MakeDelegate();
        public delegate void BreakDelegate();

        private readonly Dictionary<KeyValuePair<int, int>, KeyValuePair<MakeDelegate, BreakDelegate>> _bindings = new Dictionary<KeyValuePair<int, int>, KeyValuePair<MakeDelegate, BreakDelegate>>();

        public void BindCommand(int deviceNumber, int objectId, MakeDelegate makeDelegate, BreakDelegate breakDelegate)
        {
            _bindings[new KeyValuePair<int, int>(deviceNumber, objectId)] = new KeyValuePair<MakeDelegate, BreakDelegate>(makeDelegate, breakDelegate);
        }

        internal void Process(int deviceNumber, int objectId, bool make)
        {
            KeyValuePair<MakeDelegate, BreakDelegate> binding;
            if (_bindings.TryGetValue(new KeyValuePair<int, int>(deviceNumber, objectId), out binding))
            {
                if (make)
                {
                    binding.Key?.Invoke();
                }
                else
                {
                    binding.Value?.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Devices: "gamepad0" to "gamepad3" are 0 to 3 and "keyboard" is 4. Posted presses and
    /// releases reach the canvas content's InputMap at the next frame.
    /// </summary>
    public class InputManager
    {
        private const int KeyboardDevice = 4;
        private readonly List<int[]> _posted = new List<int[]>();

        public static InputManager Instance { get; internal set; } = new InputManager();

        public int FindDevice(string name)
        {
            if (name == "keyboard")
            {
                return KeyboardDevice;
            }
            for (int pad = 0; pad < 4; pad++)
            {
                if (name == "gamepad" + pad)
                {
                    return pad;
                }
            }
            return -1;
        }

        public void PostEvent(int deviceNumber, int objectId, bool make)
        {
            _posted.Add(new[] { deviceNumber, objectId, make ? 1 : 0 });
        }

        /// <summary>
        /// A typed line such as "gamepad0 Start" or "keyboard Enter", posted as a press and a
        /// release. False when the line names no known device and object.
        /// </summary>
        public bool PostTypedLine(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int device = words.Length == 2 ? FindDevice(words[0]) : -1;
            Keys key;
            XGamePadDevice.GamePadObjects button;
            int objectId;
            if (device == KeyboardDevice && Enum.TryParse(words[1], true, out key))
            {
                objectId = (int)key;
            }
            else if (device >= 0 && device < KeyboardDevice && Enum.TryParse(words[1], true, out button))
            {
                objectId = (int)button;
            }
            else
            {
                return false;
            }
            PostEvent(device, objectId, true);
            PostEvent(device, objectId, false);
            return true;
        }

        internal void Dispatch()
        {
            int[][] posted = _posted.ToArray();
            _posted.Clear();
            foreach (int[] input in posted)
            {
                GUIControl content = GUICanvas.Instance.ContentControl;
                if (content != null)
                {
                    content.InputMap.Process(input[0], input[1], input[2] == 1);
                }
            }
        }
    }
}

namespace GarageGames.Torque.XNA
{
    public class XGamePadDevice
    {
        /// <summary>
        /// Only some buttons are listed here, unlike Torque X, whose enum also has the other pad
        /// objects such as X and Y.
        /// </summary>
        public enum GamePadObjects
        {
            Up = 1,
            Down = 2,
            Start = 16,
            Back = 32,
            A = 1024,
            B = 2048,
            LeftThumbUp = 1 << 16,
            LeftThumbDown = 1 << 17,
        }
    }

    public class TorqueEngineComponent
    {
        private readonly Game _game;

        internal TorqueEngineComponent(Game game)
        {
            _game = game;
            RealTimeSchedule = new EventSchedule();
            SFXDevice = new AudioEngine();
            TimeScale = 1.0f;
        }

        public static TorqueEngineComponent Instance { get; internal set; }

        public EventSchedule RealTimeSchedule { get; private set; }

        public AudioEngine SFXDevice { get; private set; }

        /// <summary>
        /// Game time runs this many times faster than real time.
        /// </summary>
        public float TimeScale { get; set; }

        /// <summary>
        /// Seconds of scaled game time since the engine started; animations run on it.
        /// </summary>
        internal float GameTime { get; private set; }

        public void Exit()
        {
            _game.Exit();
        }

        internal void Advance(float seconds)
        {
            RealTimeSchedule.Advance(seconds);
            float dt = seconds * TimeScale;
            GameTime += dt;
            ProcessList.Instance.Tick(dt);
            TorqueObjectDatabase.Instance.DeleteMarkedObjects();
        }
    }
}

namespace GarageGames.Torque.GameUtil
{
    /// <summary>
    /// A new TorqueGame starts fresh engine singletons. Its frame: input, schedule, ticks and
    /// animations, then the canvas render.
    /// </summary>
    public class TorqueGame : Game
    {
        public TorqueGame()
        {
            TorqueObjectDatabase.Instance = new TorqueObjectDatabase();
            ProcessList.Instance = new ProcessList();
            InputManager.Instance = new InputManager();
            TorqueEventManager.Instance = new TorqueEventManager();
            StorageManager.Instance = new StorageManager();
            GUICanvas.Instance = new GUICanvas();
            TorqueEngineComponent.Instance = new TorqueEngineComponent(this);
            SceneLoader = new SceneLoader();
        }

        public TorqueEngineComponent Engine => TorqueEngineComponent.Instance;

        public SceneLoader SceneLoader { get; private set; }

        protected override void Update(GameTime gameTime)
        {
            InputManager.Instance.Dispatch();
            string line;
            if (TryReadTypedLine(out line))
            {
                if (line == null)
                {
                    Exit();
                }
                else if (!InputManager.Instance.PostTypedLine(line))
                {
                    Console.WriteLine("? type a device and an object, e.g. gamepad0 Start or keyboard Enter");
                }
            }
            Engine.Advance((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        protected override void Draw(GameTime gameTime)
        {
            GUICanvas.Instance.Render();
        }
    }

    /// <summary>
    /// Records the scenes loaded; nothing is read from them.
    /// </summary>
    public class SceneLoader
    {
        public List<string> LoadedScenes { get; } = new List<string>();

        public void Load(string sceneFile)
        {
            LoadedScenes.Add(sceneFile);
        }

        public void UnloadLastScene()
        {
            if (LoadedScenes.Count > 0)
            {
                LoadedScenes.RemoveAt(LoadedScenes.Count - 1);
            }
        }
    }

    /// <summary>
    /// Cues of one sound bank, played on the engine's sound device.
    /// </summary>
    public class SoundGroup
    {
        private readonly SoundBank _soundBank;

        public SoundGroup(string soundBankFile, string waveBankFile)
        {
            AudioEngine device = TorqueEngineComponent.Instance.SFXDevice;
            new WaveBank(device, waveBankFile);
            _soundBank = new SoundBank(device, soundBankFile);
        }

        public Cue GetCue(string name)
        {
            return _soundBank.GetCue(name);
        }

        public Cue PlaySound(string name)
        {
            Cue cue = GetCue(name);
            cue.Play();
            return cue;
        }
    }
}

namespace GarageGames.Torque.Util { internal static class Placeholder { } }
namespace GarageGames.Torque.SceneGraph { internal static class Placeholder { } }
namespace GarageGames.Torque.T3D { internal static class Placeholder { } }
namespace GarageGames.Torque.SFX { internal static class Placeholder { } }
namespace GarageGames.Torque.Platform { internal static class Placeholder { } }
namespace GarageGames.Torque.Cameras { internal static class Placeholder { } }
namespace GarageGames.Torque.PostFX { internal static class Placeholder { } }
namespace GarageGames.Torque.AudioEffects { internal static class Placeholder { } }
namespace GarageGames.Torque.Rendering { internal static class Placeholder { } }
