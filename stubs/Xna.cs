// Stand-in for the XNA Framework 3.1 (Microsoft.Xna.Framework and its Input, Audio and
// GamerServices namespaces): only the members the game calls, and the frame loop that runs them.
// Nothing is drawn and no sound is played aloud.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator *(Vector2 a, float scale) => new Vector2(a.X * scale, a.Y * scale);
    }

    public struct Color
    {
        public byte R, G, B;

        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public static Color AliceBlue => new Color(240, 248, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color Crimson => new Color(220, 20, 60);
        public static Color Cyan => new Color(0, 255, 255);
        public static Color DarkRed => new Color(139, 0, 0);
        public static Color Red => new Color(255, 0, 0);
        public static Color White => new Color(255, 255, 255);
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public enum PlayerIndex { One, Two, Three, Four }

    public class GameTime
    {
        public GameTime(TimeSpan elapsedGameTime)
        {
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get; private set; }
    }

    public class GameWindow
    {
        public Rectangle ClientBounds => new Rectangle(0, 0, 1280, 720);
    }

    /// <summary>
    /// The frame loop: RunOneFrame starts the game on its first call, then runs one Update and one
    /// Draw of 1/60 s. Run does that 60 times a second until Exit, and queues each line typed on
    /// standard input for the game to read.
    /// </summary>
    public class Game
    {
        private static readonly TimeSpan FrameTime = TimeSpan.FromSeconds(1.0 / 60);
        private readonly ConcurrentQueue<string> _typedLines = new ConcurrentQueue<string>();
        private bool _started;
        private bool _exiting;

        public Game()
        {
            Window = new GameWindow();
            IsActive = true;
            IsFixedTimeStep = true;
            Guide.Reset();
            GamePad.Reset();
        }

        public GameWindow Window { get; private set; }

        /// <summary>
        /// Whether the window has the focus; a caller may set it to simulate losing it.
        /// </summary>
        public bool IsActive { get; set; }

        public bool IsFixedTimeStep { get; set; }

        public event EventHandler Exiting;

        public void Exit()
        {
            if (!_exiting)
            {
                _exiting = true;
                Exiting?.Invoke(this, EventArgs.Empty);
            }
        }

        public void RunOneFrame()
        {
            if (!_started)
            {
                _started = true;
                Initialize();
                BeginRun();
            }

            GameTime gameTime = new GameTime(FrameTime);
            Update(gameTime);
            Draw(gameTime);
        }

        public void Run()
        {
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    _typedLines.Enqueue(line);
                }
                // null marks the end of the input.
                _typedLines.Enqueue(null);
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            while (!_exiting)
            {
                RunOneFrame();
                TimeSpan wait = FrameTime - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                clock.Restart();
            }
        }

        /// <summary>
        /// Takes the next line typed while Run is going; a null line means the input has ended.
        /// </summary>
        protected bool TryReadTypedLine(out string line)
        {
            return _typedLines.TryDequeue(out line);
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void BeginRun()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Input
{
    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        A = 65,
    }

    public struct GamePadState
    {
        public GamePadState(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; private set; }
    }

    /// <summary>
    /// Every pad counts as connected until a caller unplugs it with SetConnected.
    /// </summary>
    public static class GamePad
    {
        private static readonly bool[] _unplugged = new bool[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState(!_unplugged[(int)playerIndex]);
        }

        public static void SetConnected(PlayerIndex playerIndex, bool connected)
        {
            _unplugged[(int)playerIndex] = !connected;
        }

        internal static void Reset()
        {
            Array.Clear(_unplugged, 0, _unplugged.Length);
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored, Immediate }

    /// <summary>
    /// The sound device. Nothing is heard: it keeps the names of the cues played, in order.
    /// </summary>
    public class AudioEngine
    {
        public List<string> PlayedCues { get; } = new List<string>();
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }
    }

    public class SoundBank
    {
        private readonly AudioEngine _audioEngine;

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            _audioEngine = audioEngine;
        }

        public Cue GetCue(string name)
        {
            return new Cue(_audioEngine, name);
        }
    }

    public class Cue
    {
        private readonly AudioEngine _audioEngine;

        internal Cue(AudioEngine audioEngine, string name)
        {
            _audioEngine = audioEngine;
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
            _audioEngine.PlayedCues.Add(Name);
        }

        public void Stop(AudioStopOptions options)
        {
            IsPlaying = false;
        }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The game is an unpaid trial here: IsTrialMode is true unless SimulateTrialMode is set
    /// false, which only a test does. IsVisible may be set to simulate the open guide.
    /// </summary>
    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode => SimulateTrialMode;

        public static bool IsVisible { get; set; }

        internal static void Reset()
        {
            SimulateTrialMode = true;
            IsVisible = false;
        }
    }
}

namespace Microsoft.Xna.Framework.Content { internal static class Placeholder { } }
namespace Microsoft.Xna.Framework.Graphics { internal static class Placeholder { } }
namespace Microsoft.Xna.Framework.Net { internal static class Placeholder { } }
namespace Microsoft.Xna.Framework.Storage { internal static class Placeholder { } }
