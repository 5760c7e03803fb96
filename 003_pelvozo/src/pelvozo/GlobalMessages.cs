using System;
using WindowMessagingHandler;

namespace pelvozo
{
    /// <summary>
    /// The registered window messages CustomerManagement exchanges with the other programs of the
    /// product (hourglass, runner, viewers, vehicle selection, Axone4 rotation and keyboard).
    /// Requests are posted to every top-level window; answers come back to WndProc with these ids.
    /// </summary>
    public static class GlobalMessages
    {
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);

        public static readonly IntPtr Notify_Vehicle_Selection_Request = Win32.RegisterWindowMessage("Notify_Vehicle_Selection_Request");
        public static readonly IntPtr Notify_Vehicle_Selection_Response = Win32.RegisterWindowMessage("Notify_Vehicle_Selection_Response");
        public static readonly IntPtr Notify_TBrowser_Info_Request = Win32.RegisterWindowMessage("Notify_TBrowser_Info_Request");
        public static readonly IntPtr Notify_Reload_Data_Request = Win32.RegisterWindowMessage("Notify_Reload_Data_Request");
        public static readonly IntPtr Start4_Viewer_Response = Win32.RegisterWindowMessage("Start4_Viewer_Response");
        public static readonly IntPtr RecTxtViewer_Closing_Notify = Win32.RegisterWindowMessage("RecTxtViewer_Closing_Notify");
        public static readonly IntPtr TripGraphViewer_Closing_Notify = Win32.RegisterWindowMessage("TripGraphViewer_Closing_Notify");
        public static readonly IntPtr TBrowser_Closing_Notify = Win32.RegisterWindowMessage("TBrowser_Closing_Notify");
        public static readonly IntPtr RecTxxBattViewer_Closing_Notify = Win32.RegisterWindowMessage("RecTxxBattViewer_Closing_Notify");
        public static readonly IntPtr Oscillo_Closing_Notify = Win32.RegisterWindowMessage("Oscillo_Closing_Notify");
        public static readonly IntPtr Runner_Close_Request = Win32.RegisterWindowMessage("Runner_Close_Request");
        public static readonly IntPtr AX4_Rotation_Enable = Win32.RegisterWindowMessage("AX4_Rotation_Enable");
        public static readonly IntPtr AX4_Rotation_Disable = Win32.RegisterWindowMessage("AX4_Rotation_Disable");

        public static void StartHourglass()
        {
            Win32.Send_IDC4_Start_Loading_Start();
        }

        /// <summary>
        /// Stops the hourglass shown while this program starts.
        /// </summary>
        public static void StopStartHourglass()
        {
            Win32.Send_IDC4_Start_Loading_Stop();
        }

        public static void StopHourglass(IntPtr hWnd)
        {
            Win32.Send_Idc4_Hourglass_Loading_Stop(hWnd);
        }

        public static void AX4_EnableRotation()
        {
            if (GlobalTgresize4.CheckEmbedded.IsAxone4)
                Win32.PostMessage(HWND_BROADCAST, AX4_Rotation_Enable, 0, 0);
        }

        public static void AX4_DisableRotation()
        {
            if (GlobalTgresize4.CheckEmbedded.IsAxone4)
                Win32.PostMessage(HWND_BROADCAST, AX4_Rotation_Disable, 0, 0);
        }

        public static void CloseAx4Keyboard()
        {
            if (Win32.AX4_KeyboardIsVisible(GlobalTgresize4.CheckEmbedded.IsAxone4) != Win32.AX4KeyboardStatus.NotVisible)
                Win32.PostMessage(HWND_BROADCAST, Win32.AX4_KeyboardHandle, 0, 0);
        }

        /// <summary>
        /// Tells the runner that started this program in background mode that it may close; the
        /// brand component and id say which runner.
        /// </summary>
        public static void CloseRunner()
        {
            var variable = GlobalBrandyLiteManager.Instance.Variable;
            Win32.PostMessage(HWND_BROADCAST, Runner_Close_Request, (int)variable.BRAND_Component, (int)variable.BRAND_ID);
        }

        /// <summary>
        /// Asks the calling tool to reload its data; hWnd is the window that receives the answer.
        /// </summary>
        public static void SendReloadDataRequest(IntPtr hWnd)
        {
            Win32.PostMessage(HWND_BROADCAST, Notify_Reload_Data_Request, hWnd.ToInt32(), 0);
        }

        /// <summary>
        /// Asks the vehicle selection program to select a vehicle; its answer comes back as
        /// Notify_Vehicle_Selection_Response with hWnd in WParam. -1 cancels a pending request.
        /// </summary>
        public static void VehicleSelectionPostMessage(IntPtr hWnd)
        {
            Win32.PostMessage(HWND_BROADCAST, Notify_Vehicle_Selection_Request, hWnd.ToInt32(), 0);
        }
    }
}
