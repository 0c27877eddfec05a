/*
 * Shows and enables, or hides and disables, the top-level window of class HHTaskBar. It does
 * nothing when no such window exists.
 */
using System;
using DalviVia.CE.Win32.Interop;

namespace DalviVia.CE.Windows {
  internal static class TaskBarHelper {

    private const String TaskBarClassName = "HHTaskBar";

    private static void Enable(Boolean enable) {
      IntPtr taskBar = CoreDllWrapper.FindWindow(TaskBarClassName, null);
      if(taskBar == IntPtr.Zero) {
        return;
      }

      // 1 shows the window and 0 hides it.
      CoreDllWrapper.ShowWindow(taskBar, enable ? 1 : 0);
      CoreDllWrapper.EnableWindow(taskBar, enable);
    }

    public static void Show() {
      Enable(true);
    }

    public static void Hide() {
      Enable(false);
    }
  }
}
