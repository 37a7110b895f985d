// Stand-in for Torque X's GUI (GarageGames.Torque.GUI), with RectangleF (.MathUtil) and the
// storage reader (.Storage). Nothing is drawn: the canvas lists what its content renders, and
// prints that screen whenever it changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.MathUtil
{
    public struct RectangleF
    {
        public float X, Y, Width, Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}

namespace GarageGames.Torque.GUI
{
    public static class CustomColor
    {
        public const int ColorBase = 0;
        public const int ColorHL = 1;
        public const int ColorNA = 2;
        public const int ColorSEL = 3;
    }

    public enum TextAlignment { Left, Center, JustifyLeft, JustifyCenter, JustifyRight }

    public class GUIStyle
    {
        public bool Focusable { get; set; }

        public bool PreserveAspectRatio { get; set; }
    }

    public class GUIBitmapStyle : GUIStyle
    {
        public bool SizeToBitmap { get; set; }
    }

    public class GUITextStyle : GUIStyle
    {
        public string FontType { get; set; }

        public Color[] TextColor { get; } = new Color[4];

        public bool SizeToText { get; set; }

        public TextAlignment Alignment { get; set; }
    }

    public class GUIButtonStyle : GUITextStyle
    {
    }

    public interface IGUIScreen
    {
        void OnMainScreenWake(GUIControl mainGUI);
    }

    public class GUIControl
    {
        private readonly List<GUIControl> _children = new List<GUIControl>();
        private GUIControl _folder;
        private InputMap _inputMap;

        public string Name { get; set; }

        public GUIStyle Style { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 Size { get; set; }

        public bool Visible { get; set; } = true;

        /// <summary>
        /// The parent control; setting it adds this control to the parent's children.
        /// </summary>
        public GUIControl Folder
        {
            get { return _folder; }
            set
            {
                _folder?._children.Remove(this);
                _folder = value;
                _folder?._children.Add(this);
            }
        }

        public InputMap InputMap => _inputMap ?? (_inputMap = new InputMap());

        /// <summary>
        /// What the control shows on screen: a bitmap name or a text.
        /// </summary>
        internal virtual string Shown => null;

        public virtual void OnRender(Vector2 offset, RectangleF updateRect)
        {
            if (Shown != null)
            {
                GUICanvas.Instance.Rendered.Add(this);
            }
            foreach (GUIControl child in _children.ToArray())
            {
                if (child.Visible)
                {
                    child.OnRender(offset + child.Position, updateRect);
                }
            }
        }
    }

    public class GUIBitmap : GUIControl
    {
        public string Bitmap { get; set; }

        internal override string Shown => Bitmap ?? "";
    }

    public class GUIText : GUIControl
    {
        public string Text { get; set; }

        internal override string Shown => Text ?? "";
    }

    public class GUIButton : GUIControl
    {
        public Action OnSelectedDelegate { get; set; }
    }

    public class GUISceneview : GUIControl
    {
        public void OnMainScreenWake(GUIControl mainGUI)
        {
        }
    }

    public class GUICanvas : GUIControl
    {
        public static GUICanvas Instance { get; internal set; } = new GUICanvas();

        public GUIControl ContentControl { get; private set; }

        /// <summary>
        /// The controls drawn by the last render, in order.
        /// </summary>
        public List<GUIControl> Rendered { get; } = new List<GUIControl>();

        /// <summary>
        /// The last screen: the content's name, then what each drawn control shows, one a line.
        /// </summary>
        public string Screen { get; private set; }

        public void SetContentControl(GUIControl control)
        {
            ContentControl = control;
            (control as IGUIScreen)?.OnMainScreenWake(this);
        }

        internal void Render()
        {
            Rendered.Clear();
            if (ContentControl == null)
            {
                return;
            }
            ContentControl.OnRender(ContentControl.Position, new RectangleF(0, 0, 1280, 720));
            string screen = string.Join(Environment.NewLine,
                new[] { ContentControl.Name }.Concat(Rendered.Select(control => control.Shown)));
            if (screen != Screen)
            {
                Screen = screen;
                Console.WriteLine(screen);
                Console.WriteLine();
            }
        }
    }
}

namespace GarageGames.Torque.Storage
{
    /// <summary>
    /// Reads XML saved under storage/(storage name)/(name).xml in the current directory.
    /// </summary>
    public class StorageManager
    {
        private string _storageName;

        public static StorageManager Instance { get; internal set; } = new StorageManager();

        public void SetStorageName(string name)
        {
            _storageName = name;
        }

        /// <summary>
        /// The object read, or null when nothing is saved under that name.
        /// </summary>
        public object ReadData(Type type, string name)
        {
            string path = Path.Combine("storage", _storageName, name + ".xml");
            if (!File.Exists(path))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }
    }
}
