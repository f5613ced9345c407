/*
 * Wraps a raw window handle as an IWin32Window, the type WinForms accepts as a dialog owner.
 */
using System;
using System.Windows.Forms;

namespace App.Formatting
{
    internal class WindowHandleWrapper : IWin32Window
    {
        private readonly IntPtr _handle;

        public WindowHandleWrapper(IntPtr handle)
        {
            _handle = handle;
        }

        public IntPtr Handle
        {
            get { return _handle; }
        }
    }
}
