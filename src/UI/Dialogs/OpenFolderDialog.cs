using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using SyteVia.Common.Windows.SystemLayer.NativeTypes;
using SyteVia.Common.Windows.SystemLayer;
using System.Security.Permissions;

namespace SyteVia.Common.Windows.UI.Dialogs
{
    /// <summary>
    /// A component that invokes the folder-picker within the shell.
    /// </summary>
    public sealed class OpenFolderDialog : Component
    {
        public enum FolderID
        {
            Desktop = 0x0000,
            Printers = 0x0004,
            MyDocuments = 0x0005,
            Favorites = 0x0006,
            Recent = 0x0008,
            SendTo = 0x0009,
            StartMenu = 0x000B,
            MyComputer = 0x0011,
            NetworkNeighborhood = 0x0012,
            Templates = 0x0015,
            MyPictures = 0x0027,
            NetAndDialUpConnections = 0x0031
        }

        private const int FlagReturnOnlyFsDirs = 0x0001;
        private const int FlagDontGoBelowDomain = 0x0002;
        private const int FlagNewDialogStyle = 0x0040;
        private const int FlagNoNewFolderButton = 0x0200;

        private static readonly int MAX_DIRECTORYPATH_SIZE = 260;

        /// <summary>
        /// By default only file system folders are offered, browsing stops at the domain, and the
        /// New Folder button is shown because its hiding flag is off.
        /// </summary>
        private int m_Flags = FlagReturnOnlyFsDirs | FlagDontGoBelowDomain;
        private int m_DialogStyle = FlagNewDialogStyle;
        private FolderID m_Location = FolderID.Desktop;
        private string m_Path = string.Empty;
        private string m_Title = "Please select a folder below:";
        private DirectoryInfo m_DisplayedDirectory;
        /// <summary>
        /// Static so the delegate stays referenced and is not collected while the shell may still
        /// call it.
        /// </summary>
        private static BrowseCallbackProc m_Callback;

        /// <summary>
        /// Centralized method for setting the bits in the flags enum.
        /// </summary>
        private void SetFlag(int flag, bool on)
        {
            if (on)
            {
                m_Flags |= flag;
            }
            else
            {
                // Clearing a flag leaves all other bits untouched.
                m_Flags &= ~flag;
            }
        }

        /// <summary>
        /// Only return file system directories.  If the user selects folders 
        /// that are not part of the file system, the OK button is unavailable.
        /// </summary>
        [Description("Only return file system directories. If the user selects folders that are not part of the file system, the OK button is unavailable.")]
        [DefaultValue(true)]
        [Category("Navigation")]
        public bool OnlyFilesystem
        {
            get { return (m_Flags & FlagReturnOnlyFsDirs) != 0; }
            set { SetFlag(FlagReturnOnlyFsDirs, value); }
        }

        /// <summary>
        /// Location of the root folder from which to start browsing. Only the specified 
        /// folder and any folders beneath it in the namespace hierarchy appear in the 
        /// dialog box.
        /// </summary>
        [Category("Navigation")]
        [Description("Location of the root folder from which to start browsing. Only the specified folder and any folders beneath it in the namespace hierarchy appear in the dialog box.")]
        [DefaultValue(typeof(FolderID), "0")]
        public FolderID StartLocation
        {
            get { return m_Location; }
            set
            {
                // The demand throws a SecurityException if the caller lacks permission over all
                // windows, and then the location is left unchanged.
                new UIPermission(UIPermissionWindow.AllWindows).Demand();
                m_Location = value;
            }
        }

        /// <summary>
        /// Path to the which the folder-picker will initial point to.
        /// </summary>
        public string InitialDirectory
        {
            get { return (m_DisplayedDirectory == null) ? string.Empty : m_DisplayedDirectory.FullName; }
            set
            {

                // Null or empty clears the start folder. The dialog then opens without
                // preselecting anything.
                if (string.IsNullOrEmpty(value))
                {
                    m_DisplayedDirectory = null;
                }
                else
                {
                    // The getter returns FullName, so a relative path comes back as an absolute
                    // one.
                    m_DisplayedDirectory = new DirectoryInfo(value);
                }
            }
        }

        /// <summary>
        /// Full path to the folder slected by the user.
        /// </summary>
        [Category("Navigation")]
        [Description("Full path to the folder slected by the user.")]
        public string DirectoryPath
        {
            // Changed only when the user confirms a folder. A cancelled dialog keeps the previous
            // value.
            get { return m_Path; }
        }

        /// <summary>
        /// Text to display in the title-bar of the folder chooser.
        /// </summary>
        [Description("Text to display in the title-bar of the folder chooser.")]
        [Category("Navigation")]
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>
        /// Show or Hide 'New Folder' Button.
        /// </summary>
        [Description("Show or Hide 'New Folder' Button.")]
        [DefaultValue(true)]
        [Category("Navigation")]
        public bool ShowNewFolderButton
        {
            get { return (m_Flags & FlagNoNewFolderButton) == 0; }
            // The native flag hides the button, so the value is inverted both ways.
            set { SetFlag(FlagNoNewFolderButton, !value); }
        }

        /// <summary>
        /// Displays the dialog using a <b>null</b> window as the parent.
        /// </summary>
        /// <returns>One of the System.Windows.Forms.DialogResult values.</returns>
        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Run the dialog box.
        /// </summary>
        /// <param name="owner">Owner/Parent window that this dialog should be modal to.</param>
        /// <returns>One of the System.Windows.Forms.DialogResult values.</returns>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            IntPtr hWndOwner;
            int flags;
            var pidlRoot = IntPtr.Zero;
            var handle = IntPtr.Zero;
            StringBuilder fileAddress;

            // Without an owner, the dialog is made modal to whichever window is active on this
            // thread.
            hWndOwner = (owner == null) ? NativeMethods.GetActiveWindow() : owner.Handle;

            NativeMethods.SHGetSpecialFolderLocation(hWndOwner, (int)m_Location, out pidlRoot);

            // No root ID list means the dialog is not shown, and the result is Cancel.
            if (pidlRoot == IntPtr.Zero)
            {
                return DialogResult.Cancel;
            }

            flags = m_Flags | m_DialogStyle;

            // OleRequired initialises OLE on this thread. Under an MTA thread the new-style flag
            // is dropped, so the classic dialog is shown.
            if ((flags & FlagNewDialogStyle) != 0 && Application.OleRequired() == ApartmentState.MTA)
            {
                flags &= ~FlagNewDialogStyle;
            }

            try
            {
                var bInfo = new BROWSEINFO();
                var pszDisplayName = Marshal.AllocHGlobal(MAX_DIRECTORYPATH_SIZE);

                bInfo.pidlRoot = pidlRoot;
                bInfo.hwndOwner = hWndOwner;
                bInfo.pszDisplayName = pszDisplayName;
                bInfo.lpszTitle = m_Title;
                bInfo.ulFlags = (uint)flags;
                // The callback is hooked only when a start folder is set. Its path goes in lParam
                // as an ANSI string and comes back to the handler as lpData.
                if (!string.IsNullOrEmpty(InitialDirectory))
                {
                    if (m_Callback == null) m_Callback = OpenFolderDialog.FolderDialogHandler;
                    bInfo.lpfn = m_Callback;
                    bInfo.lParam = Marshal.StringToHGlobalAnsi(InitialDirectory);
                }

                handle = NativeMethods.SHBrowseForFolder(ref bInfo);
                Marshal.FreeHGlobal(pszDisplayName);
                // lParam is zero when no start folder was set, and FreeHGlobal ignores a zero
                // pointer.
                Marshal.FreeHGlobal(bInfo.lParam);

                if (handle == IntPtr.Zero)
                {
                    return DialogResult.Cancel;
                }

                // The buffer size matches the display name buffer.
                fileAddress = new StringBuilder(MAX_DIRECTORYPATH_SIZE);

                if (NativeMethods.SHGetPathFromIDList(handle, fileAddress) == 0)
                {
                    return DialogResult.Cancel;
                }

                m_Path = fileAddress.ToString();
            }
            finally
            {
                // This runs on every return after the root was obtained, including the Cancel
                // paths. The shell allocator frees both ID lists.
                var malloc = GetIMalloc();
                malloc.Free(pidlRoot);

                if (handle != IntPtr.Zero)
                {
                    malloc.Free(handle);
                }
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Gets the shell's memory allocator.
        /// </summary>
        private static IMalloc GetIMalloc()
        {
            IMalloc malloc;
            NativeMethods.SHGetMalloc(out malloc);
            return malloc;
        }

        /// <summary>
        /// Called by the shell while the dialog runs. It always returns 0.
        /// </summary>
        private static int FolderDialogHandler(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData)
        {
            switch (uMsg)
            {
                case 1:
                    NativeMethods.SendWindowsMessage(hwnd, 0x466, 1, lpData);
                    break;
            }
            return 0;
        }
    }
}
