using System;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE.Windows {
  internal static class TaskBarHelper {

    /// <summary>
    /// The window class searched for. When no such window exists, Show and Hide do nothing.
    /// </summary>
    private const String TaskBarClassName = "HHTaskBar";

    private static void Enable(Boolean bEnable) {
      IntPtr hTaskBar = CoreDllWrapper.FindWindow(TaskBarClassName, null);
      if(hTaskBar == IntPtr.Zero) {
        return;
      }

      // 1 shows and 0 hides. Disabling also stops it from taking input while hidden.
      CoreDllWrapper.ShowWindow(hTaskBar, bEnable ? 1 : 0);
      CoreDllWrapper.EnableWindow(hTaskBar, bEnable);
    }

    public static void Show() {
      Enable(true);
    }

    public static void Hide() {
      Enable(false);
    }
  }
}
