using System;
using System.Runtime.InteropServices;

namespace automated_launch
{
    public class MouseOp
    {
        [Flags]
        public enum MouseEventFlags : uint
        {
            LeftDown = 0x0002,
            LeftUp = 0x0004
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern void mouse_event(uint dwFlags, int dx, int dy, uint dwData, UIntPtr dwExtraInfo);

        public static void SetCursorPosition(int x, int y)
        {
            SetCursorPos(x, y);
        }

        // Mouse event at the current cursor position
        public static void MouseEvent(MouseEventFlags value)
        {
            mouse_event((uint) value, 0, 0, 0, UIntPtr.Zero);
        }

        // Left click at (x, y) from the top-left corner of the window with that caption
        public static void ClickWindowCoordinates(string caption, int x, int y)
        {
            var hWnd = WindowOp.FindWindow(null, caption);
            if (hWnd == IntPtr.Zero)
            {
                AL.Log("Window '" + caption + "' not found, nothing clicked");
                return;
            }

            WindowOp.GetWindowRect(hWnd, out var rect);
            SetCursorPosition(rect.Left + x, rect.Top + y);
            MouseEvent(MouseEventFlags.LeftDown);
            MouseEvent(MouseEventFlags.LeftUp);
            AL.Log("Clicked '" + caption + "' at " + x + ", " + y);
        }
    }
}
