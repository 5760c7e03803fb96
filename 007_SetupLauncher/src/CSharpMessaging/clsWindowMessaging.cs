/*
 * Broadcasts registered window messages to all top-level windows so that native programs listening
 * for them can react to start, stop and shutdown requests. Each message id is obtained lazily from
 * RegisterWindowMessage using a fixed string and cached in a field. Because of this, every process
 * in the session that registers the same string gets the same id. The Send methods post to the
 * broadcast handle with zero wParam and lParam, and they do not wait for any window to handle the
 * message.
 */
using System;
using System.Windows.Forms;

namespace CSharpMessaging
{
    /// <summary>
    /// Classe per inviare i messaggi a una finestre con il nome passato
    /// </summary>
    public class clsWindowMessaging : NativeWindow, IDisposable
    {
	/// <summary>
	/// 0xFFFF is the Win32 HWND_BROADCAST value; a message posted to it goes to all top-level
	/// windows.
	/// </summary>
	private const int HWND_BROADCAST = 0xFFFF;
	/// <summary>
	/// IntPtr.Zero means the id is not yet registered. RegisterWindowMessage also returns zero on
	/// failure, so a failed registration is retried on the next access.
	/// </summary>
	private IntPtr CSHARP_TO_CMessageId_Start = IntPtr.Zero;
	private IntPtr CSHARP_TO_CMessageId_Stop = IntPtr.Zero;
	private IntPtr CSHARP_TO_CMessageId_Shutdown = IntPtr.Zero;
    private bool disposed = false;
    /// <summary>
    /// The receiving programs must register these exact strings; changing any of them breaks the
    /// pairing.
    /// </summary>
    private string MSG_CSHARP_TO_C_Start = "305A0848-D183-44a3-A22E-92A2FD0797BA";
    private string MSG_CSHARP_TO_C_Stop = "1AF7BE61-A502-4805-A79D-0C0027360EB6";

	private string MSG_CSHARP_TO_C_Shutdown = "§SHUTDOWN_AX3§";

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "RegisterWindowMessage")]
        public static extern IntPtr RegisterWindowMessage(string lpString);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="PostMessage")]
        public static extern IntPtr PostMessage(IntPtr hwnd, IntPtr wMsg, int wParam, int lParam);

	/// <summary>
	/// Shutdowns the CSharp.
	/// </summary>
	public bool SendMessageToC_Shutdown()
	{
		bool bret = false;
		IntPtr lWindow = (IntPtr)HWND_BROADCAST;
		IntPtr lMsg;

		// Registers the id lazily, the same way the CSHARP_TO_C_MessageId_Shutdown property does.
		if(CSHARP_TO_CMessageId_Shutdown.Equals(IntPtr.Zero))
			CSHARP_TO_CMessageId_Shutdown = RegisterWindowMessage(MSG_CSHARP_TO_C_Shutdown);
		lMsg = CSHARP_TO_CMessageId_Shutdown;
		// lWindow holds the constant broadcast handle, so this check always passes.
		if(!IntPtr.Zero.Equals(lWindow))
		{
			IntPtr retval;
			retval = PostMessage(lWindow, lMsg, 0,0);
			// PostMessage returns nonzero once the message is queued, so true does not mean any
			// window handled it.
			bret = (retval != IntPtr.Zero);
		}
		return bret;
	}

        public void SendMessageToC_Start()
        {
	    IntPtr lWindow = (IntPtr)HWND_BROADCAST;
	    // Reading the property registers the id on first use.
	    IntPtr lMsg = CSHARP_TO_C_MessageId_Start;

		if(!IntPtr.Zero.Equals(lWindow))
		{
            PostMessage(lWindow, lMsg, 0, 0);
		}
        }

        public void SendMessageToC_Stop()
        {
			IntPtr lWindow = (IntPtr)HWND_BROADCAST;
			IntPtr lMsg = CSHARP_TO_C_MessageId_Stop;

		if(!IntPtr.Zero.Equals(lWindow))
		{ 
            // Posts to the broadcast constant directly rather than through lWindow; both hold the
            // same value.
            PostMessage((IntPtr)HWND_BROADCAST, lMsg, 0, 0);
		}
        }
        
	public IntPtr CSHARP_TO_C_MessageId_Shutdown { 
		get 
		{
			if(IntPtr.Zero.Equals(CSHARP_TO_CMessageId_Shutdown) )
				CSHARP_TO_CMessageId_Shutdown = RegisterWindowMessage(MSG_CSHARP_TO_C_Shutdown);
			return CSHARP_TO_CMessageId_Shutdown;
		}
	}
	public IntPtr CSHARP_TO_C_MessageId_Start { 
		get 
		{
			if(IntPtr.Zero.Equals(CSHARP_TO_CMessageId_Start) )
				CSHARP_TO_CMessageId_Start = RegisterWindowMessage(MSG_CSHARP_TO_C_Start);
			return CSHARP_TO_CMessageId_Start;
		}
	}
	
	public IntPtr CSHARP_TO_C_MessageId_Stop { 
		get 
		{
			if(IntPtr.Zero.Equals(CSHARP_TO_CMessageId_Stop) )
				CSHARP_TO_CMessageId_Stop = RegisterWindowMessage(MSG_CSHARP_TO_C_Stop);
			return CSHARP_TO_CMessageId_Stop;
		}
	}
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization keeps the finalizer from running Dispose(false) again after
            // an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeat calls do nothing. The handle is released whether the
            // call comes from Dispose or from the finalizer.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                }

                // Call the appropriate methods to clean up 
                // unmanaged resources here.
                // If disposing is false, 
                // only the following code is executed.
                if (!this.Handle.Equals(IntPtr.Zero))
                {
                    this.ReleaseHandle();
                }
            }
            disposed = true;
        }

        ~clsWindowMessaging()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
    }
}
