/*
 * Starts the desktop client by setting up logging, visual styles, the controllers, the REST
 * connection and the download folders. It then checks the services and shows only an error message
 * when they are down. Otherwise it loads the API version and status codes and alternates login and
 * main window.
 */
using System;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Dialogs;
using TELRERIX.Forms;
using log4net;
using log4net.Config;

namespace TELRERIX;

internal static class Program
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(Program));

    /// <summary>
    ///     Connects to the API, then shows the login and the main window until the user closes
    ///     them; logging out returns to the login.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        XmlConfigurator.Configure();
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        new MainController();
        MainController.InitRest();
        Form1Controller.CheckOrCreateDownloadFolders();
        var (available, message) = LaunchController.CheckRestServices();
        if (!available)
        {
            Log.Error(message);
            // Running the message box as the application keeps the error on screen until it is
            // closed, then Main ends.
            Application.Run(new InfoMessageBox(message));
            return;
        }

        LaunchController.GetApiVersion();
        new RequestStatusCodes();

        // Each pass shows a fresh login; the loop ends when the login is not confirmed or the
        // desktop closes without a logout.
        while (true)
        {
            using (var login = new FormLogin())
            {
                if (login.ShowDialog() != DialogResult.OK) return;
            }

            var desktop = new FormDesktop();
            Application.Run(desktop);
            if (!desktop.LoggedOut) return;
        }
    }
}
